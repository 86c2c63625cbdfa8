/*
 * Paints a label over the themed parent background. When enabled, the text is drawn directly with
 * GDI DrawText in ForeColor; when disabled, it is drawn with GDI+ in SystemColors.GrayText.
 * Enabled text is measured with the calc flag, placed vertically from TextAlign, then drawn with
 * word wrap and tab expansion. No theme handle is kept: the OS check alone chooses between this
 * painting and the standard Label paint, and the background additionally needs system theming.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
namespace LanteRia.Components.WindowsUI
{
	// Label that supports Windows XP Themes.
	[
	System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.Label))
	]
	public class ThemedLabel : System.Windows.Forms.Label 
	{
		/// <summary>
		/// Vertical placement derived from TextAlign for the enabled text path.
		/// </summary>
		private enum VerticalAlign 
		{
			Top = 0,
			Middle = 1,
			Bottom = 2
		}


		#region Designer Stuff
		[System.ComponentModel.DefaultValue(FlatStyle.Standard)]
		[System.ComponentModel.Category("Appearance")]
		public new FlatStyle FlatStyle 
		{
			get 
			{
				return base.FlatStyle;
			}
		}



		private System.ComponentModel.Container components = null;
		#endregion


		public ThemedLabel()
		{
			InitializeComponent();
		}


		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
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
			// This check uses IsSystemThemed, unlike the check box and group box, which use
			// IsApplicationThemed.
			if ((ThemeHelpers.IsCompatibleOS()) && (ThemeHelpers.IsSystemThemed())) 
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
			// Only the OS check gates the custom text drawing, so it runs even when the parent
			// background falls back to standard painting.
			if (ThemeHelpers.IsCompatibleOS())
			{
				if (this.Enabled)
				{
					UInt32 uFormat = 0;

					switch (TextAlign) 
					{
						case (ContentAlignment.BottomLeft) :
						case (ContentAlignment.MiddleLeft) :
						case (ContentAlignment.TopLeft) :
							uFormat = NativeMethods.DT_LEFT;
							break;

						case (ContentAlignment.BottomCenter) :
						case (ContentAlignment.MiddleCenter) :
						case (ContentAlignment.TopCenter) :
							uFormat = NativeMethods.DT_CENTER;
							break;

						case (ContentAlignment.BottomRight) :
						case (ContentAlignment.MiddleRight) :
						case (ContentAlignment.TopRight) :
							uFormat = NativeMethods.DT_RIGHT;
							break;
					}
  
					const Int32 DT_HIDEPREFIX = 0x100000;
					const Int32 FLAG_CALCULATERECT = 0x400;

					// Without DT_NOCLIP the text is clipped to the client rectangle.
					uFormat = uFormat |
						NativeMethods.DT_WORDBREAK |
						NativeMethods.DT_EXPANDTABS;

					if (!this.ShowKeyboardCues) 
					{
						// Hidden keyboard cues keep & as a mnemonic marker but drop its underline.
						uFormat |= DT_HIDEPREFIX;
					}

					if (!this.UseMnemonic)
					{
						// Without mnemonics an ampersand is plain text.
						uFormat |= 0x800 /* DT_NOPREFIX */;
					}

					// Determine rectangle for text.
					RECT r = new RECT(base.ClientRectangle.Left, base.ClientRectangle.Top, base.ClientRectangle.Right, base.ClientRectangle.Bottom);
					// rText receives the wrapped text's extent from the measuring call; r keeps
					// the full client area for drawing.
					RECT rText = r;
					IntPtr hdc = e.Graphics.GetHdc();
					HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
					// ToHfont creates a new GDI font, deleted after the old font is selected back.
					// It is selected before measuring, so that measure and draw use the same font.
					HandleRef hFontHandleRef = new HandleRef(this.Font, this.Font.ToHfont());
					IntPtr hFontDefault = NativeMethods.SelectObject(hdcHandleRef, hFontHandleRef);
					NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref rText, uFormat | FLAG_CALCULATERECT);

					// Align vertically.
					Int32 myHeight = r.bottom - r.top;
					Int32 requiredHeight = rText.bottom - rText.top;
					VerticalAlign vAlign = VerticalAlign.Top;
													  
					switch (TextAlign) 
					{
						case (ContentAlignment.TopLeft) :
						case (ContentAlignment.TopCenter) :
						case (ContentAlignment.TopRight) :
							vAlign = VerticalAlign.Top;
							break;

						case (ContentAlignment.MiddleLeft) :
						case (ContentAlignment.MiddleCenter) :
						case (ContentAlignment.MiddleRight) :
							vAlign = VerticalAlign.Middle;
							break;

						case (ContentAlignment.BottomLeft) :
						case (ContentAlignment.BottomCenter) :
						case (ContentAlignment.BottomRight) :
							vAlign = VerticalAlign.Bottom;
							break;
					}

					if (vAlign == VerticalAlign.Middle) 
					{
						// Centred vertically; for example, a 40-pixel client height with 13 pixels
						// of text moves the top down by (40-13)/2 = 13.
						r.top = r.top + (myHeight - requiredHeight) / 2;
					} 
					else if (vAlign == VerticalAlign.Bottom) 
					{
						// Bottom alignment puts the top so the last line ends on the client
						// bottom.
						r.top = r.bottom - requiredHeight;
					}

					NativeMethods.SetBkMode(hdcHandleRef, 1 /* TRANSPARENT */);

					COLORREF color = new COLORREF();
					color.r = this.ForeColor.R;
					color.g = this.ForeColor.G;
					color.b = this.ForeColor.B;
					NativeMethods.SetTextColor(hdcHandleRef, color);
					// Draws into r, whose top now reflects the vertical alignment.
					NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref r, uFormat);

					HandleRef hdcOldFontHandleRef = new HandleRef(this.Font, hFontDefault);
					NativeMethods.SelectObject(hdcHandleRef, hdcOldFontHandleRef);
					NativeMethods.DeleteObject(hFontHandleRef);

					// All GDI work is finished before the HDC goes back to Graphics.
					e.Graphics.ReleaseHdc(hdc);
				}
				else
				{
					// The disabled path uses GDI+ text with single-bit grid fitting; only the
					// horizontal alignment is taken from TextAlign.
					e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;
					StringFormat fmt = StringFormat.GenericTypographic;

					switch (this.TextAlign) 
					{
						case (ContentAlignment.BottomLeft) :
						case (ContentAlignment.MiddleLeft) :
						case (ContentAlignment.TopLeft) :
							fmt.Alignment = StringAlignment.Near;
							break;

						case (ContentAlignment.BottomCenter) :
						case (ContentAlignment.MiddleCenter) :
						case (ContentAlignment.TopCenter) :
							fmt.Alignment = StringAlignment.Center;
							break;

						case (ContentAlignment.BottomRight) :
						case (ContentAlignment.MiddleRight) :
						case (ContentAlignment.TopRight) :
							fmt.Alignment = StringAlignment.Far;
							break;
					}

					if (!this.UseMnemonic)
					{
						fmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
					}
					else if (this.ShowKeyboardCues) 
					{
						// Show underlines the & mnemonic; Hide consumes the & without underlining
						// it.
						fmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
					}
					else
					{
						fmt.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
					}

					// Text is laid out over the whole client rectangle in SystemColors.GrayText.
					e.Graphics.DrawString(this.Text, this.Font, SystemBrushes.GrayText, this.ClientRectangle, fmt);
					fmt.Dispose();
				}
			}
			else 
			{
				base.OnPaint(e);
			}
		}
	}
}
