/*
 * A panel that, while the system theme is active, paints its background by having the theme engine
 * draw whatever its parent shows behind it, so it blends into a themed parent. Without an active
 * theme it paints as a plain panel.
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
	[ToolboxBitmap(typeof(ThemedPanel), "LanteRia.Components.WindowsUI.ThemedPanel")]
	public class ThemedPanel : System.Windows.Forms.Panel
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default constructor.  Initializes a new instance of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedPanel" />
		/// class.
		/// </summary>
		public ThemedPanel()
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
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		#region Notifications / Event Handling
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Uses IsSystemThemed rather than IsApplicationThemed, so only an active system theme
			// is needed, not version 6 common controls.
			if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsSystemThemed())
			{
				// The device context is held only for the native call. The parent background is
				// drawn over the whole client rectangle.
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
