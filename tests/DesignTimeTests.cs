/*
 * Checks the repeater's design-time support through reflection and a DesignSurface. The tests
 * cover which row classes count as templates, what the Select Template verb does with its dialog,
 * and which item types the table-style and column-style collection editors create. LibraryType
 * finds library types by full name in the repeater's assembly.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using EnvDteStandIn;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	/// <summary>
	/// Derives from DataRepeaterRow through another row, so it is no template of its own.
	/// </summary>
	public class DerivedPersonRow : PersonRow
	{
	}

	/// <summary>
	/// The internal class and the nested class sit beside DerivedPersonRow as row classes that the
	/// template search must leave out.
	/// </summary>
	internal class InternalRow : DataRepeaterRow
	{
	}

	public class DesignTimeTests
	{
		public class NestedRow : DataRepeaterRow
		{
		}

		private static Type LibraryType(string name)
		{
			return typeof(DataRepeater).Assembly.GetType("LanteRia.Components.WindowsUI." + name);
		}

		[Fact]
		public void TemplatesAreThePublicNamespaceLevelClassesDirectlyDerivedFromDataRepeaterRow()
		{
			EnvDTE.ProjectItem item = ReflectedCodeModel.CurrentProjectItem(typeof(DesignTimeTests).Assembly);

			// Of the DataRepeaterRow subclasses here, only PersonRow is public, at namespace level
			// and derived directly, so the list holds just its full name.
			ArrayList classes = (ArrayList)LibraryType("DesignerHelpers").GetMethod("GetDataRepeaterClasses").Invoke(null, new object[] { item });

			Assert.Equal(new object[] { typeof(PersonRow).FullName }, classes.ToArray());
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheSelectTemplateVerbSetsTheTemplateRowWhenTheDialogAnswersOK(bool ok)
		{
			ServiceContainer services = new ServiceContainer();
			// The project item is offered as a service to the components on the surface.
			services.AddService(typeof(EnvDTE.ProjectItem), ReflectedCodeModel.CurrentProjectItem(typeof(DesignTimeTests).Assembly));
			// Lets type-name resolution find PersonRow's assembly. The handler is removed in
			// finally so it does not outlive the test.
			ResolveEventHandler resolve = delegate(object sender, ResolveEventArgs e) { return typeof(PersonRow).Assembly.GetType(e.Name) != null ? typeof(PersonRow).Assembly : null; };
			AppDomain.CurrentDomain.TypeResolve += resolve;
			DesignSurface surface = new DesignSurface(services);
			try
			{
				surface.BeginLoad(typeof(Form));
				IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
				DataRepeater repeater = (DataRepeater)host.CreateComponent(typeof(DataRepeater));
				DesignerVerb verb = host.GetDesigner(repeater).Verbs[0];
				// The verb opens a modal dialog, so a UI-thread timer answers it. The timer waits
				// until the newest open form is the template dialog, then clicks OK or Cancel.
				Timer answer = new Timer();
				answer.Interval = 300;
				answer.Tick += delegate
				{
					Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
					if (dialog.GetType() == LibraryType("SelectDataRepeaterRowTemplateForm"))
					{
						answer.Stop();
						((Button)(ok ? dialog.AcceptButton : dialog.CancelButton)).PerformClick();
					}
				};
				answer.Start();

				verb.Invoke();

				Assert.Equal("Select Template...", verb.Text);
				Assert.Equal(ok ? typeof(PersonRow) : null, repeater.TemplateRow);
				// With OK the template adds one row that is 21 pixels narrower than the repeater.
				// With Cancel, TemplateRow stays null and no row is added.
				Assert.Equal(ok ? 1 : 0, repeater.Controls.Count);
				if (ok)
				{
					Assert.Equal(repeater.Width - 21, repeater.Controls[0].Width);
				}
			}
			finally
			{
				AppDomain.CurrentDomain.TypeResolve -= resolve;
				surface.Dispose();
			}
		}

		[Fact]
		public void TheCollectionEditorsOfferTheExtendedStyles()
		{
			// CreateNewItemTypes is the protected CollectionEditor method that lists the types the
			// editor can add.
			MethodInfo newItemTypes = typeof(CollectionEditor).GetMethod("CreateNewItemTypes", BindingFlags.Instance | BindingFlags.NonPublic);
			ExtendedDataGridTableStylesCollectionEditor tableStyles = new ExtendedDataGridTableStylesCollectionEditor(typeof(GridTableStylesCollection));
			object columnStyles = TypeDescriptor.GetProperties(new ExtendedDataGridTableStyle())["GridColumnStyles"].GetEditor(typeof(UITypeEditor));

			Assert.Equal(new Type[] { typeof(ExtendedDataGridTableStyle) }, (Type[])newItemTypes.Invoke(tableStyles, null));
			Assert.IsType<ExtendedDataGridColumnStylesCollectionEditor>(columnStyles);
			// The column editor offers the two standard column styles plus the image column.
			Assert.Equal(new Type[] { typeof(DataGridTextBoxColumn), typeof(DataGridBoolColumn), typeof(ExtendedDataGridImageColumn) }, (Type[])newItemTypes.Invoke(columnStyles, null));
		}
	}
}
