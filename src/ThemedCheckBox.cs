/*
 * Draws a check box with the visual-style "Button" theme. It paints the parent's themed
 * background, then a 14-pixel check glyph at the left edge, then the caption to its right, placing
 * the caption and its focus rectangle by hand. The glyph is picked from CheckState and from
 * checkBoxState. The mouse and Space-key handlers keep checkBoxState current and invalidate, so
 * each repaint shows the matching hot, pressed or normal glyph. The theme handle is opened on the
 * first themed paint and closed in Dispose. Without theming, or when no handle is obtained, the
 * standard CheckBox painting is used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
namespace LanteRia.Components.WindowsUI
{
	// CheckBox that supports XP Themes
	[
	System.Drawing.ToolboxBitmap(typeof(ThemedCheckBox), "ThemedCheckBox.bmp")
	]
	public class ThemedCheckBox : System.Windows.Forms.CheckBox 
	{
		/// <summary>
		/// Caption placement derived from TextAlign in PaintText; only Middle and Bottom move the
		/// text down, Top keeps the rectangle's own top.
		/// </summary>
		private enum VerticalAlign 
		{
			Top = 0,
			Middle = 1,
			Bottom = 2
		}

		/// <summary>
		/// Interaction state that selects the normal, hot or pressed variant of the glyph in
		/// PaintThemedCheckBox.
		/// </summary>
		private enum CheckBoxState 
		{
			Normal = 0,
			Hot = 1,
			Pressed = 2,
			Disabled = 3
		}
 
		/// <summary>
		/// Theme data handle; zero until OnPaint opens it, and zero makes OnPaint take the standard
		/// painting path.
		/// </summary>
		private IntPtr hTheme;


		#region Designer Stuff
		/// <summary>
		/// Getter-only replacement of the inherited FlatStyle, so it cannot be set through a
		/// ThemedCheckBox reference and shows Standard as its default.
		/// </summary>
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


		private CheckBoxState checkBoxState = CheckBoxState.Normal;
		/// <summary>
		/// Set only when a press starts while the pointer is over the control; OnMouseMove uses it
		/// to swap Pressed and Hot during a drag.
		/// </summary>
		private bool isMouseDown = false;
		/// <summary>
		/// True between MouseEnter and MouseLeave; a mouse down counts as a press only while it is
		/// set, and a Space release returns to Hot when it is.
		/// </summary>
		private bool isMouseOver = false;
		/// <summary>
		/// True while Space is held, so MouseEnter does not overwrite the Pressed look.
		/// </summary>
		private bool isKeyDown = false;


		public ThemedCheckBox()
		{
			InitializeComponent();
		}


		// Clean up any resources being used.
		protected override void Dispose( bool disposing )
		{
			if (disposing) 
			{
				// The handle is non-zero only after a themed paint succeeded in opening it.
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


		/// <summary>
		/// Has the theme engine paint the parent's background into this client area so the control
		/// blends with a themed container; the HDC must be released before Graphics is used again.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if ((ThemeHelpers.IsCompatibleOS()) && (ThemeHelpers.IsApplicationThemed())) 
			{ 
				IntPtr hdc = e.Graphics.GetHdc();
				HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
				Rectangle rect = this.ClientRectangle;

				HandleRef hwndHandleRef = new HandleRef(this, this.Handle);
				NativeMethods.DrawThemeParentBackground(hwndHandleRef, hdcHandleRef, ref rect);
				e.Graphics.ReleaseHdc(hdc);
			} 
			else 
			{
				base.OnPaintBackground(e);
			}
		}


		protected override void OnMouseEnter(EventArgs e) 
		{
			base.OnMouseEnter(e);

			isMouseOver = true;
			// While Space holds the glyph pressed, entering with the mouse leaves that look
			// unchanged.
			if (!isKeyDown) 
			{
				this.checkBoxState = CheckBoxState.Hot;
				Invalidate();
			}
		}


		protected override void OnMouseMove(MouseEventArgs e) 
		{
			base.OnMouseMove (e);

			if (isMouseDown) 
			{
				Point position = new Point(e.X, e.Y);
				// Dragging out of the display area shows Hot and dragging back shows Pressed,
				// without releasing the button.
				if (this.DisplayRectangle.Contains(position)) 
				{
					checkBoxState = CheckBoxState.Pressed;
				} 
				else 
				{
					checkBoxState = CheckBoxState.Hot;
				}
	  
				Invalidate();
			}
		}


		protected override void OnMouseLeave(EventArgs e) 
		{
			base.OnMouseLeave(e);

			isMouseOver = false;
			// Leaving always resets to Normal, even during a drag or while Space is held.
			checkBoxState = CheckBoxState.Normal;
			Invalidate();
		}


		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown(e);

			if (isMouseOver) 
			{
				isMouseDown = true;
				this.checkBoxState = CheckBoxState.Pressed;
				Invalidate();
			}
		}


		protected override void OnMouseUp(MouseEventArgs e) 
		{
			isMouseDown = false;

			// A focused box returns to Hot after release; otherwise it returns to Normal.
			if (this.Focused) 
			{
				checkBoxState = CheckBoxState.Hot;
			}
			else
			{
				checkBoxState = CheckBoxState.Normal;
			}

			Invalidate();
			base.OnMouseUp (e);
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Space is ignored while a mouse press is in progress, so the two inputs do not both
			// drive the pressed state.
			if ((e.KeyCode == Keys.Space) && (!isMouseDown)) 
			{
				isKeyDown = true;
				this.checkBoxState = CheckBoxState.Pressed;
				Invalidate();
			}

			base.OnKeyDown(e);
		}


		protected override void OnKeyUp(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Space) 
			{
				isKeyDown = false;	

				// After Space is released the look depends only on whether the pointer is still
				// over the control.
				if (isMouseOver) 
				{
					checkBoxState = CheckBoxState.Hot;
				} 
				else 
				{
					checkBoxState = CheckBoxState.Normal;
				}

				Invalidate();
			}
  
			base.OnKeyUp(e);
		}






		protected override void OnPaint(PaintEventArgs e)
		{
			// The handle is opened once, on the first paint that finds theming available; after
			// that the cached handle alone selects the themed path.
			if ((ThemeHelpers.IsCompatibleOS()) && 
				(ThemeHelpers.IsApplicationThemed()) && 
				(hTheme == IntPtr.Zero)) 
			{
				HandleRef hwndHandleRef = new HandleRef(this, this.Handle);
				hTheme = NativeMethods.OpenThemeData(hwndHandleRef, "Button");
			}

			if (hTheme == IntPtr.Zero) 
			{
				base.OnPaint(e);
				return;
			}

			// Called directly so the parent background lies under the glyph and text in the same
			// paint pass.
			OnPaintBackground(e);

			Rectangle paintRect = this.ClientRectangle;
			// Glyph cell is the left 14 pixels over the full client height.
			paintRect.Width = 14;

			IntPtr hdc = e.Graphics.GetHdc();
			HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
			PaintThemedCheckBox(hdcHandleRef, paintRect);

			Rectangle textRect;

			// With no caption there is nothing to measure and no focus rectangle, so the HDC is
			// released at once.
			if ((this.Text == null) || (this.Text.Length == 0)) 
			{
				e.Graphics.ReleaseHdc(hdc);
			} 
			else 
			{
				textRect = this.ClientRectangle;
				// Text begins at x=16, two pixels right of the glyph cell; for example, a
				// 100-pixel-wide control leaves 84 pixels for text.
				textRect.X = 16;
				textRect.Width -= 16;
				Rectangle contentRect = PaintText(hdcHandleRef, textRect);
				// The HDC must be released before the focus rectangle is drawn through Graphics.
				e.Graphics.ReleaseHdc(hdc);

				// The focus rectangle wraps only the measured text returned by PaintText, not the
				// whole control.
				if (this.Enabled && this.Focused && ShowFocusCues) 
				{
					ControlPaint.DrawFocusRectangle(e.Graphics, contentRect);
				}
			}
		}


		/// <summary>
		/// Maps the pair (CheckState, checkBoxState) to one theme state id and draws the
		/// BP_CHECKBOX part, using the part rectangle as the clip rectangle too.
		/// </summary>
		private void PaintThemedCheckBox(HandleRef hdcHandleRef, Rectangle rect) 
		{
			int iStateID = 0;
			RECT r = new RECT(rect.Left, rect.Top, rect.Right, rect.Bottom);
			RECT clipRect = r;
			// A disabled box draws the disabled state of its CheckState, whatever the mouse did.
			CheckBoxState state = this.Enabled ? this.checkBoxState : CheckBoxState.Disabled;

			switch(this.CheckState) 
			{
				case (CheckState.Checked) :
					switch(state) 
					{
						case (CheckBoxState.Normal) :
							iStateID = NativeMethods.CBS_CHECKEDNORMAL;
							break;

						case (CheckBoxState.Disabled) :
							iStateID = NativeMethods.CBS_CHECKEDDISABLED;
							break;

						case (CheckBoxState.Hot) :
							iStateID = NativeMethods.CBS_CHECKEDHOT;
							break;

						case (CheckBoxState.Pressed) :
							iStateID = NativeMethods.CBS_CHECKEDPRESSED;
							break;
					}

					break;

				case (CheckState.Unchecked) :
					switch(state) 
					{
						case (CheckBoxState.Normal) :
							iStateID = NativeMethods.CBS_UNCHECKEDNORMAL;
							break;

						case (CheckBoxState.Disabled) :
							iStateID = NativeMethods.CBS_UNCHECKEDDISABLED;
							break;

						case (CheckBoxState.Hot) :
							iStateID = NativeMethods.CBS_UNCHECKEDHOT;
							break;

						case (CheckBoxState.Pressed) :
							iStateID = NativeMethods.CBS_UNCHECKEDPRESSED;
							break;
					}
	
					break;

				case (CheckState.Indeterminate) :
					switch(state) 
					{
						case (CheckBoxState.Normal) :
							iStateID = NativeMethods.CBS_MIXEDNORMAL;
							break;

						case (CheckBoxState.Disabled) :
							iStateID = NativeMethods.CBS_MIXEDDISABLED;
							break;

						case (CheckBoxState.Hot) :
							iStateID = NativeMethods.CBS_MIXEDHOT;
							break;

						case (CheckBoxState.Pressed) :
							iStateID = NativeMethods.CBS_MIXEDPRESSED;
							break;
					}

					break;
			}

			HandleRef themeHandleRef = new HandleRef(this, hTheme);
			NativeMethods.DrawThemeBackground(themeHandleRef, hdcHandleRef, NativeMethods.BP_CHECKBOX, iStateID, ref r, ref clipRect);
		}


		/// <summary>
		/// Draws the caption with GDI DrawText in the control's font and returns an outline around
		/// the drawn text. It first measures the text with the calc flag, then shifts the top from
		/// TextAlign, draws, and builds the outline from the measured size.
		/// </summary>
		private Rectangle PaintText(HandleRef hdcHandleRef, Rectangle textRectangle) 
		{
			UInt32 uFormat = 0;
			switch (this.TextAlign) 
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
  
			const Int32 FLAG_CALCULATERECT = 0x400;
			const Int32 DT_HIDEPREFIX = 0x100000;

			// Word wrap applies to both the measuring and the drawing call; DT_NOCLIP lets the
			// text run past the rectangle.
			uFormat = uFormat |
				NativeMethods.DT_WORDBREAK |
				NativeMethods.DT_NOCLIP;

			// With keyboard cues hidden, an & still marks a mnemonic but is not underlined.
			if (!this.ShowKeyboardCues) 
			{
				uFormat |= DT_HIDEPREFIX;
			}

			// ToHfont creates a new GDI font; it is deleted only after the previous font is
			// selected back into the DC.
			IntPtr hFont = this.Font.ToHfont();
			HandleRef hFontHandleRef = new HandleRef(this.Font, hFont);
			IntPtr hFontDefault = NativeMethods.SelectObject(hdcHandleRef, hFontHandleRef);

			// Determine rectangle for text.
			RECT r = new RECT(textRectangle.Left, textRectangle.Top, textRectangle.Right, textRectangle.Bottom);
			RECT rText = r;
			// With the calc flag DrawText draws nothing and stores in rText the extent the wrapped
			// text needs.
			NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref rText, uFormat | FLAG_CALCULATERECT);

			// Align vertically.
			Int32 myHeight = r.bottom - r.top;
			Int32 requiredHeight = rText.bottom - rText.top;
			VerticalAlign vAlign = VerticalAlign.Top;

			switch (this.TextAlign) 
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
				// Centred vertically; for example, a 23-pixel area with 13 pixels of text moves
				// the top down by (23-13)/2 = 5.
				r.top = r.top + (myHeight - requiredHeight) / 2;
			} 
			else if (vAlign == VerticalAlign.Bottom) 
			{
				// Bottom alignment puts the top so the last line ends on the rectangle's bottom.
				r.top = r.bottom - requiredHeight;
			}

			// A transparent background keeps the parent background painted earlier visible between
			// the characters.
			NativeMethods.SetBkMode(hdcHandleRef, 1 /* TRANSPARENT */);
			COLORREF colRef = new COLORREF();

			// Disabled text uses SystemColors.GrayText instead of ForeColor.
			if (this.Enabled) 
			{
				colRef.r = this.ForeColor.R;
				colRef.g = this.ForeColor.G;
				colRef.b = this.ForeColor.B;
			} 
			else 
			{
				colRef.r = SystemColors.GrayText.R;
				colRef.g = SystemColors.GrayText.G;
				colRef.b = SystemColors.GrayText.B;
			}


			NativeMethods.SetTextColor(hdcHandleRef, colRef);
			NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref r, uFormat);

			HandleRef hdcOldFontHandleRef = new HandleRef(this.Font, hFontDefault);
			NativeMethods.SelectObject(hdcHandleRef, hdcOldFontHandleRef);
			NativeMethods.DeleteObject(hFontHandleRef);

			// Determine rectangle around text.
			Rectangle contentRect = new Rectangle(r.left - 1, r.top - 1, rText.right - rText.left + 2, rText.bottom - rText.top + 2);

			// Align horizontally.
			switch (this.TextAlign) 
			{
				case (ContentAlignment.TopCenter) :
				case (ContentAlignment.MiddleCenter) :
				case (ContentAlignment.BottomCenter) :
					// (myWidth - requiredWidth) / 2
					contentRect.X += ((r.right - r.left) - (rText.right - rText.left)) / 2;
					break;

				case (ContentAlignment.TopRight) :
				case (ContentAlignment.MiddleRight) :
				case (ContentAlignment.BottomRight) :
					// Right-aligned text moves the outline by the whole unused width and makes it
					// one pixel narrower.
					contentRect.X += (r.right - r.left) - (rText.right - rText.left);
					contentRect.Width -= 1;
					break;
			}

			switch (this.TextAlign) 
			{
				case (ContentAlignment.TopLeft) :
				case (ContentAlignment.TopCenter) :
				case (ContentAlignment.TopRight) :
					// Top-aligned outlines drop one pixel and lose one in height; bottom-aligned
					// ones only lose one in height.
					contentRect.Y += 1;
					contentRect.Height -= 1;
					break;

				case (ContentAlignment.BottomLeft) :
				case (ContentAlignment.BottomCenter) :
				case (ContentAlignment.BottomRight) :
					contentRect.Height -= 1;
					break;
			}

			// Clamps keep the outline from starting above the client area, from being taller than
			// it, and from being more than one pixel wider than the text area.
			if (contentRect.Y < this.ClientRectangle.Y) 
			{
				contentRect.Y = this.ClientRectangle.Y;
			}

			if (contentRect.Height > this.ClientRectangle.Height) 
			{
				contentRect.Height = this.ClientRectangle.Height;
			}

			if (contentRect.Width > textRectangle.Width + 1) 
			{
				contentRect.Width = textRectangle.Width + 1;
			}

			return contentRect;
		}
	}
}
