/*
 * Paints a group box with the "Button" theme's group-box part. The frame starts half a font height
 * down; the parent background is then repainted behind the caption area, and the caption is drawn
 * there with theme text. Before the frame is drawn, the areas under child ThemedLabel,
 * ThemedCheckBox and ThemedLinkLabel controls are excluded from the clip, so the frame is not
 * painted beneath them. The theme handle is opened on the first themed paint and closed in
 * Dispose. Without theming, or when no handle is obtained, the standard GroupBox paint is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace LanteRia.Components.WindowsUI
{
	// GroupBox that supports Windows XP Themes.
	[
	System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.GroupBox), "LanteRia.Components.WindowsUI.ThemedGroupBox.bmp")
	]
	public class ThemedGroupBox : System.Windows.Forms.GroupBox 
	{
		/// <summary>
		/// Theme data handle; zero until the first themed paint, and zero selects the standard
		/// painting path.
		/// </summary>
		private IntPtr hTheme;


		#region Designer Stuff
		[System.ComponentModel.Category("Appearance")]
		[System.ComponentModel.DefaultValue(FlatStyle.Standard)]
		public new FlatStyle FlatStyle 
		{
			get 
			{
				return base.FlatStyle;
			}
		}



		private System.ComponentModel.Container components = null;
		#endregion


		public ThemedGroupBox()
		{
			InitializeComponent();
		}


		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				if (this.hTheme != IntPtr.Zero) 
				{
					HandleRef themeHandleRef = new HandleRef(this, hTheme);
					NativeMethods.CloseThemeData(themeHandleRef);
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#region Component Designer generated code
		// Required method for Designer support - do not modify
		// the contents of this method with the code editor.
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion


		protected override void OnPaintBackground(PaintEventArgs e) 
		{
			// When the OS and application are themed, the parent's background is painted into the
			// whole client area.
			if ((ThemeHelpers.IsCompatibleOS()) && (ThemeHelpers.IsApplicationThemed())) 
			{
				IntPtr hdc = e.Graphics.GetHdc();
				Rectangle rect = this.ClientRectangle;
				HandleRef hwndHandleRef = new HandleRef(this, this.Handle);
				HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
				NativeMethods.DrawThemeParentBackground(hwndHandleRef, hdcHandleRef, ref rect);
				e.Graphics.ReleaseHdc(hdc);
			} 
			else 
			{
				base.OnPaintBackground(e);
			}
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			// Opened once; afterwards the cached handle alone selects the themed path.
			if ((ThemeHelpers.IsCompatibleOS()) && 
				(ThemeHelpers.IsApplicationThemed()) && 
				(hTheme == IntPtr.Zero)) 
			{
				hTheme = NativeMethods.OpenThemeData(new HandleRef(this, this.Handle), "Button");
			}

			if (hTheme == IntPtr.Zero) 
			{
				base.OnPaint(e);
				return;
			}
  
			// The frame starts at half the font height so the caption sits across the top edge;
			// for example, a 13-pixel font puts the top at y=6.
			Rectangle backgroundRect = new Rectangle(0, this.Font.Height / 2, this.Width, this.Height);
			RectangleF visibleClipBounds = e.Graphics.VisibleClipBounds;
			// The clip bounds, rounded up to whole pixels, become the clip rectangle for the theme
			// draw, which reads it as left, top, right, bottom.
			Rectangle paintRect = new Rectangle((int) Math.Ceiling(visibleClipBounds.X), (int) Math.Ceiling(visibleClipBounds.Y), (int) Math.Ceiling(visibleClipBounds.Right), (int) Math.Ceiling(visibleClipBounds.Bottom));
			// State id 1 when enabled, 2 when disabled.
			int iStateID = (this.Enabled ? NativeMethods.GBS_NORMAL : NativeMethods.GBS_DISABLED);
			IntPtr hdc = e.Graphics.GetHdc();
			HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
			HandleRef themeHandleRef = new HandleRef(this, hTheme);

			foreach (Control c in this.Controls)
			{
				if (c is ThemedLabel || 
					c is ThemedCheckBox ||
					c is ThemedLinkLabel)
				{
					// Child bounds are already in this control's coordinates, so those rectangles
					// are left unpainted by the frame.
					NativeMethods.ExcludeClipRect(hdcHandleRef, c.Left, c.Top, c.Right, c.Bottom);
				}
			}

			NativeMethods.DrawThemeBackground(themeHandleRef, hdcHandleRef, NativeMethods.BP_GROUPBOX, iStateID, ref backgroundRect, ref paintRect);

			if ((this.Text != null) && (this.Text.Length > 0)) 
			{
				IntPtr hFont = this.Font.ToHfont();
				HandleRef hFontHandleRef = new HandleRef(this.Font, hFont);
				IntPtr hFontDefault = NativeMethods.SelectObject(hdcHandleRef, hFontHandleRef);

				Size szText = new Size();
				NativeMethods.GetTextExtentPoint32(hdcHandleRef, Text, Text.Length, ref szText);

				// The gap behind the caption starts at x=7 and is 11 pixels wider than the
				// measured text; repainting the parent background there removes the frame line
				// under the caption.
				Rectangle textPaintRect = new Rectangle(7, 0, szText.Width + 11, szText.Height);

				HandleRef hwndHandleRef = new HandleRef(this, this.Handle);
				NativeMethods.DrawThemeParentBackground(hwndHandleRef, hdcHandleRef, ref textPaintRect);

				// The caption itself starts two pixels further right, at x=9, on a single line.
				Rectangle textRect = new Rectangle(9, 0, szText.Width + 11, szText.Height);
				const Int32 iFlags = NativeMethods.DT_SINGLELINE;

				if (this.Enabled) 
				{
					// A length of -1 lets the theme take the string's full length.
					NativeMethods.DrawThemeText(themeHandleRef, hdcHandleRef, NativeMethods.BP_GROUPBOX, NativeMethods.GBS_NORMAL, this.Text, -1, iFlags, 0, ref textRect);
				}
				else 
				{
					NativeMethods.DrawThemeText(themeHandleRef, hdcHandleRef, NativeMethods.BP_GROUPBOX, NativeMethods.GBS_DISABLED, this.Text, -1, iFlags, 0, ref textRect);
				}

				HandleRef hdcOldFontHandleRef = new HandleRef(this.Font, hFontDefault);
				NativeMethods.SelectObject(hdcHandleRef, hdcOldFontHandleRef);
				NativeMethods.DeleteObject(hFontHandleRef);
			}
			// The HDC is released only after the original font has been restored and the created
			// font deleted.
			e.Graphics.ReleaseHdc(hdc);
		}
	}
}
