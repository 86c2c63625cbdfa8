using System;
using System.Windows.Forms;
using Xunit;

// Windows Forms under Mono runs one user interface at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanteRia.Components.WindowsUI.Tests
{
	/// <summary>
	/// Shows controls on a form, as a program does, and closes it again.
	/// </summary>
	internal sealed class Host : IDisposable
	{
		public readonly Form Form = new Form();

		public Host(params Control[] controls)
		{
			this.Form.Controls.AddRange(controls);
			this.Form.Show();
			Application.DoEvents();
		}

		/// <summary>
		/// The child control of the given name.
		/// </summary>
		public static Control Child(Control parent, string name)
		{
			foreach (Control control in parent.Controls)
			{
				if (control.Name == name)
				{
					return control;
				}
			}
			return null;
		}

		public void Dispose()
		{
			this.Form.Close();
			this.Form.Dispose();
		}
	}
}
