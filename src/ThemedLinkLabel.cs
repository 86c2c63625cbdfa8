/*
 * Draws a link label whose whole text is a single link, in an underlined copy of the font, over
 * the themed parent background. The colour comes from the visited, active or normal link state.
 * Mouse down and up toggle linkActive, and focus changes invalidate, so each repaint shows the
 * current colour and focus rectangle. A link area that does not cover the full text, or an OS that
 * fails the compatibility check, hands painting back to LinkLabel.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace LanteRia.Components.WindowsUI
{
	// LinkLabel that supports Windows XP Themes.
	[
	System.Drawing.ToolboxBitmap(typeof(System.Windows.Forms.LinkLabel))
	]
	public class ThemedLinkLabel : System.Windows.Forms.LinkLabel 
	{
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


		/// <summary>
		/// Indicates whether the link is currently active
		/// </summary>
		private bool linkActive = false;


		public ThemedLinkLabel()
		{
			InitializeComponent();
		}


		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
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
		private void InitializeComponent() {}
		#endregion


		protected override void OnPaintBackground(PaintEventArgs e) 
		{
			// The parent's themed background is used only when both the OS and the system theme
			// checks pass.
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


		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown(e);
			// Any press on the control marks the link active; a repaint follows so the active
			// colour shows.
			linkActive = true;
			Invalidate();
		}


		protected override void OnMouseUp(MouseEventArgs e) 
		{
			// Cleared before base handling, so the repaint after it shows the visited or normal
			// colour.
			linkActive = false;
			base.OnMouseUp(e);
			Invalidate();
		}


		protected override void OnGotFocus(EventArgs e) 
		{
			base.OnGotFocus(e);
			// Focus changes need a repaint only to add or remove the focus rectangle drawn in
			// OnPaint.
			Invalidate();
		}


		protected override void OnLostFocus(EventArgs e) 
		{
			base.OnLostFocus(e);
			Invalidate();
		}


		protected override void OnPaint(PaintEventArgs e)
		{
			if (ThemeHelpers.IsCompatibleOS()) 
			{
				// Custom drawing handles only a link covering the whole text; for example, Text
				// "Help" with LinkArea (0,4) is drawn here, while LinkArea (1,3) falls back.
				if (this.LinkArea.Start != 0 || this.LinkArea.Length != this.Text.Length) 
				{
					base.OnPaint(e);
					return;
				}

				// Called directly so the parent background lies under the link text in this pass.
				OnPaintBackground(e);
				IntPtr hdc = e.Graphics.GetHdc();
				HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);

				RECT clientRectangle = new RECT(this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Right, this.ClientRectangle.Bottom);
				UInt32 uFormat = 0;

				// Alignment combines horizontal and vertical flags; for example, MiddleRight gives
				// DT_RIGHT|DT_VCENTER = 6. DrawText aligns only single lines vertically, so the
				// wrapped text is measured and moved down below.
				switch (this.TextAlign) 
				{
					case (ContentAlignment.TopLeft) :
						uFormat = NativeMethods.DT_LEFT | NativeMethods.DT_TOP;
						break;
					case (ContentAlignment.TopCenter) :
						uFormat = NativeMethods.DT_CENTER | NativeMethods.DT_TOP;
						break;
					case (ContentAlignment.TopRight) :
						uFormat = NativeMethods.DT_RIGHT | NativeMethods.DT_TOP;
						break;

					case (ContentAlignment.MiddleLeft) :
						uFormat = NativeMethods.DT_LEFT | NativeMethods.DT_VCENTER;
						break;
					case (ContentAlignment.MiddleCenter) :
						uFormat = NativeMethods.DT_CENTER | NativeMethods.DT_VCENTER;
						break;
					case (ContentAlignment.MiddleRight) :
						uFormat = NativeMethods.DT_RIGHT | NativeMethods.DT_VCENTER;
						break;

					case (ContentAlignment.BottomLeft) :
						uFormat = NativeMethods.DT_LEFT | NativeMethods.DT_BOTTOM;
						break;
					case (ContentAlignment.BottomCenter) :
						uFormat = NativeMethods.DT_CENTER | NativeMethods.DT_BOTTOM;
						break;
					case (ContentAlignment.BottomRight) :
						uFormat = NativeMethods.DT_RIGHT | NativeMethods.DT_BOTTOM;
						break;
				}

				const Int32 DT_HIDEPREFIX = 0x100000;

				uFormat = uFormat | 
					NativeMethods.DT_WORDBREAK | 
					NativeMethods.DT_EXPANDTABS;

				if (!this.ShowKeyboardCues) 
				{
					uFormat |= DT_HIDEPREFIX;
				}

				if (!this.UseMnemonic)
				{
					// Without mnemonics an ampersand is plain text.
					uFormat |= 0x800 /* DT_NOPREFIX */;
				}
  
				// Underlined copy of the font; both its HFONT and the Font object are freed after
				// the old font is restored.
				Font underline = new Font(this.Font, FontStyle.Underline);
				HandleRef underlineHandleRef = new HandleRef(underline, underline.ToHfont());
				IntPtr hFontDefault = NativeMethods.SelectObject(hdcHandleRef, underlineHandleRef);

				if ((uFormat & (NativeMethods.DT_VCENTER | NativeMethods.DT_BOTTOM)) != 0)
				{
					RECT textRectangle = clientRectangle;
					NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref textRectangle, uFormat | NativeMethods.DT_CALCRECT);
					int spare = (clientRectangle.bottom - clientRectangle.top) - (textRectangle.bottom - textRectangle.top);
					clientRectangle.top += ((uFormat & NativeMethods.DT_VCENTER) != 0) ? spare / 2 : spare;
				}

				NativeMethods.SetBkMode(hdcHandleRef, 1 /* TRANSPARENT */);
				COLORREF color = new COLORREF();
				// A disabled link takes the disabled colour; otherwise visited takes priority over
				// active, so a visited link keeps its colour while pressed.
				if (!this.Enabled)
				{
					color.r = this.DisabledLinkColor.R;
					color.g = this.DisabledLinkColor.G;
					color.b = this.DisabledLinkColor.B;
				}
				else if (this.LinkVisited) 
				{
					color.r = this.VisitedLinkColor.R;
					color.g = this.VisitedLinkColor.G;
					color.b = this.VisitedLinkColor.B;
				} 
				else if (linkActive) 
				{
					color.r = this.ActiveLinkColor.R;
					color.g = this.ActiveLinkColor.G;
					color.b = this.ActiveLinkColor.B;
				}
				else 
				{
					color.r = this.LinkColor.R;
					color.g = this.LinkColor.G;
					color.b = this.LinkColor.B;
				}

				NativeMethods.SetTextColor(hdcHandleRef, color);
				NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref clientRectangle, uFormat);

				Size textExtent = new Size();
				// The extent is measured in the underlined font as one line and sizes the focus
				// rectangle.
				NativeMethods.GetTextExtentPoint32(hdcHandleRef, this.Text, this.Text.Length, ref textExtent);

				HandleRef hdcOldFontHandleRef = new HandleRef(underline, hFontDefault);
				NativeMethods.SelectObject(hdcHandleRef, hdcOldFontHandleRef);
				NativeMethods.DeleteObject(underlineHandleRef);
				underline.Dispose();

				e.Graphics.ReleaseHdc(hdc);
  
				// The focus rectangle sits at (0,1) with the measured size whatever the TextAlign,
				// and is drawn only after the HDC has been released.
				if (this.Focused && this.ShowFocusCues) 
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, new Rectangle(0, 1, textExtent.Width, textExtent.Height));
				}
			} 
			else 
			{
				base.OnPaint(e);
			}
		}
	}
}
