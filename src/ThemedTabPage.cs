/*
 * A tab page that, when its background color is still the default control color and theming is
 * active, fills its background with the body part of the Tab theme. The theme handle is opened on
 * the first such paint, reused afterwards and closed in Dispose. Any other background color, or a
 * theme that could not be opened, falls back to normal page painting.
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
	public class ThemedTabPage : System.Windows.Forms.TabPage
	{
		private IntPtr hTheme;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Default constructor.  Initializes a new instance of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedTabPage" />
		/// class.
		/// </summary>
		public ThemedTabPage()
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
				if (hTheme != IntPtr.Zero)
				{
					HandleRef themeHandleRef = new HandleRef(this, hTheme);
					NativeMethods.CloseThemeData(themeHandleRef);
				}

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

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Any other back color skips the theme entirely and paints normally.
			if (base.BackColor == SystemColors.Control)
			{
				if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed() && hTheme == IntPtr.Zero)
				{
					HandleRef hwndHandleRef = new HandleRef(this, base.Handle);
					hTheme = NativeMethods.OpenThemeData(hwndHandleRef, "Tab");
				}

				// Also covers an unthemed application: the handle stays zero and the page paints
				// as usual.
				if (hTheme == IntPtr.Zero)
				{
					base.OnPaintBackground(e);
					return;
				}

				// The display rectangle is the area that is drawn; the visible clip bounds are
				// passed as the clip. Both go as left, top, right, bottom.
				Rectangle panelRect = new Rectangle(this.DisplayRectangle.Left, this.DisplayRectangle.Top, this.DisplayRectangle.Right, this.DisplayRectangle.Bottom);
				Rectangle visibleRect = new Rectangle((int)e.Graphics.VisibleClipBounds.Left,(int)e.Graphics.VisibleClipBounds.Top,(int)e.Graphics.VisibleClipBounds.Right,(int)e.Graphics.VisibleClipBounds.Bottom);
				HandleRef themeHandleRef = new HandleRef(this, hTheme);

				IntPtr hdc = e.Graphics.GetHdc();
				HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
				// Part 10 of the Tab theme is the tab body.
				NativeMethods.DrawThemeBackground(themeHandleRef, hdcHandleRef, 10, 0, ref panelRect, ref visibleRect);
				e.Graphics.ReleaseHdc(hdc);
			}
			else
			{
				base.OnPaintBackground(e);
			}

		}
	}
}
