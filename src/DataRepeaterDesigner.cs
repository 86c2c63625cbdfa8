/*
 * Adds a Select Template design-time verb to the repeater. Running it fills a dialog with the
 * names of public row classes found in the current project. On OK, the chosen template is assigned
 * to the repeater inside a designer transaction, with change notifications raised around the
 * assignment.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using EnvDTE;

namespace LanteRia.Components.WindowsUI
{
	internal class DataRepeaterDesigner : ControlDesigner
	{
		DesignerVerb selectTemplateVerb;

		public override void Initialize(IComponent component)
		{
			// Always call the base class Initialize method.
			base.Initialize(component);
		}

		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (base.Verbs != null)
				{
					// If there are no verbs, add the DataRepeater custom verbs.
					if (base.Verbs.Count == 0)
					{
						// The verb is added only while the base collection is empty, so repeated
						// reads of Verbs do not add it twice.
						selectTemplateVerb = new DesignerVerb("Select Template...", new EventHandler(dataRepeater_SelectTemplates));
						base.Verbs.Add(selectTemplateVerb);
					}
				}

				return base.Verbs;
			}
		}

		private void dataRepeater_SelectTemplates(Object sender, EventArgs e)
		{
			SelectDataRepeaterRowTemplateForm selectTemplateForm = new SelectDataRepeaterRowTemplateForm();

			ProjectItem projectItem = (ProjectItem)this.GetService(typeof(ProjectItem));

			selectTemplateForm.DataRepeaterRows = DesignerHelpers.GetDataRepeaterClasses(projectItem);

			if (selectTemplateForm.ShowDialog() == DialogResult.OK)
			{
				DataRepeater dataRepeater = (DataRepeater)Component;
				MemberDescriptor propDescriptor = TypeDescriptor.GetProperties(dataRepeater)["TemplateRow"];
				IDesignerHost host = (IDesignerHost)this.GetService(typeof(IDesignerHost));

				if (host != null)
				{
					DesignerTransaction transaction = null;

					try
					{
						try
						{
							transaction = host.CreateTransaction();

							// Raising the changing notification first lets the host check out the
							// file. A canceled checkout arrives as CheckoutException.Canceled,
							// which ends the handler quietly without setting the template, while
							// any other exception propagates.
							RaiseComponentChanging(propDescriptor);

							dataRepeater.TemplateRow = selectTemplateForm.TemplateRow;
						}
						catch (CheckoutException canceledException)
						{
							if (canceledException != CheckoutException.Canceled)
							{
								throw;
							}
							selectTemplateForm.Dispose();
							return;
						}

						RaiseComponentChanged(propDescriptor, null, null);
						transaction.Commit();
					}
					finally
					{
						// A transaction that did not reach its commit, canceled or failed, is
						// canceled.
						if (transaction != null && !transaction.Committed)
						{
							transaction.Cancel();
						}
					}
				}
			}
			selectTemplateForm.Dispose();
		}
	}
}
