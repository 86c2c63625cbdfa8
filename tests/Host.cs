using System;
using System.Drawing;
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

		/// <summary>
		/// Draws the control as it paints itself.
		/// </summary>
		public static Bitmap Snapshot(Control control)
		{
			Bitmap bitmap = new Bitmap(control.Width, control.Height);
			control.DrawToBitmap(bitmap, new Rectangle(0, 0, control.Width, control.Height));
			return bitmap;
		}

		/// <summary>
		/// Counts the pixels in the area that match the test.
		/// </summary>
		public static int Count(Bitmap bitmap, Rectangle area, Predicate<Color> test)
		{
			int count = 0;
			for (int x = area.Left; x < area.Right; x++)
			{
				for (int y = area.Top; y < area.Bottom; y++)
				{
					if (test(bitmap.GetPixel(x, y)))
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// Counts the dark pixels, such as those of black text, in the area.
		/// </summary>
		public static int Dark(Bitmap bitmap, Rectangle area)
		{
			return Count(bitmap, area, delegate(Color color) { return color.GetBrightness() < 0.4f; });
		}

		public void Dispose()
		{
			this.Form.Close();
			this.Form.Dispose();
		}
	}
}
