/*
 * Does the part of Visual Studio's forms designer that the library's design-time code needs: a
 * DesignSurface with a form on it, the current project's item (from the EnvDTE stand-in, over this
 * program's assembly) among its services, and the project's type names resolved for Type.GetType.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using EnvDteStandIn;

namespace LanteRia.Components.WindowsUI.Example
{
	internal static class DesignTimeHost
	{
		/// <summary>
		/// Puts a DataRepeater on a designed form, shows the designer's view of it and runs the
		/// repeater designer's "Select Template..." verb.
		/// </summary>
		public static void SelectTemplate(IWin32Window owner)
		{
			Assembly project = typeof(DesignTimeHost).Assembly;
			ResolveEventHandler resolve = delegate(object sender, ResolveEventArgs e) { return project.GetType(e.Name) != null ? project : null; };
			ServiceContainer services = new ServiceContainer();
			services.AddService(typeof(EnvDTE.ProjectItem), ReflectedCodeModel.CurrentProjectItem(project));
			AppDomain.CurrentDomain.TypeResolve += resolve;
			try
			{
				using (DesignSurface surface = new DesignSurface(services))
				using (Form view = new Form())
				{
					surface.BeginLoad(typeof(Form));
					IDesignerHost host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
					DataRepeater repeater = (DataRepeater)host.CreateComponent(typeof(DataRepeater));
					repeater.Size = new Size(460, 120);
					((Form)host.RootComponent).Controls.Add(repeater);
					Control surfaceView = (Control)surface.View;
					surfaceView.Dock = DockStyle.Fill;
					view.Text = "Designer";
					view.ClientSize = new Size(520, 220);
					view.Controls.Add(surfaceView);
					view.Show(owner);
					try
					{
						host.GetDesigner(repeater).Verbs[0].Invoke();
						MessageBox.Show(view, "TemplateRow: " + repeater.TemplateRow + ", preview rows: " + repeater.Controls.Count, "Designer");
					}
					catch (Exception exception)
					{
						// As Visual Studio's designer does, a verb's exception is shown and the
						// designer stays up.
						MessageBox.Show(view, exception.Message, "Designer", MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}
			}
			finally
			{
				AppDomain.CurrentDomain.TypeResolve -= resolve;
			}
		}
	}
}
