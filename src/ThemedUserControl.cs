/*
 * A user control that, while the system theme is active, paints its background by having the theme
 * engine draw the parent's background behind it over the whole client area, so derived controls
 * blend into a themed parent. Without an active theme it paints as a normal user control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Useful tools for building Windows Themed (XP only) user interfaces.
	/// </summary>
	[ToolboxBitmap(typeof(UserControl))]
	public class ThemedUserControl : UserControl
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default constructor.  Initializes a new instance of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedUserControl" />
		/// class.
		/// </summary>
		public ThemedUserControl()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		#region Cleaning Up
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// ThemedUserControl
			// 
			this.Name = "ThemedUserControl";
		}
		#endregion

		#region Notifications / Event Handling
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Requires only an active system theme, not version 6 common controls.
			if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsSystemThemed())
			{
				// The device context is held only for the native call and released before
				// returning, since the Graphics object cannot draw while it is out.
				IntPtr hdc = e.Graphics.GetHdc();
				Rectangle rectangle = base.ClientRectangle;
				HandleRef hWnd = new HandleRef(this, base.Handle);
				HandleRef hdcPaint = new HandleRef(e.Graphics, hdc);
				NativeMethods.DrawThemeParentBackground(hWnd, hdcPaint, ref rectangle);
				e.Graphics.ReleaseHdc(hdc);
			}
			else
			{
				base.OnPaintBackground(e);
			}
		}
		#endregion
	}
}
