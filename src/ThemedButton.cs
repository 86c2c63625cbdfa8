/*
 * A Button that paints itself. When the OS supports themes and the application is themed, it draws
 * the Button theme part through a lazily opened theme handle; otherwise it draws a classic face
 * with ControlPaint. Mouse and Space-key handlers keep themedButtonState current and invalidate,
 * and painting reads that state after reconciling it with Enabled, IsDefault and focus. Both paths
 * then add back color, image, GDI text, the optional drop-down mark and a focus rectangle. The
 * theme handle is closed on WM_THEMECHANGED and on dispose.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	[ToolboxBitmap(typeof(ThemedButton), "ThemedButton.bmp")]
	public class ThemedButton : Button
	{
		/// <summary>
		/// The button's own visual state, set by the input handlers and corrected at paint time.
		/// Its values are not the theme state ids sent to DrawThemeBackground.
		/// </summary>
		private enum ThemedButtonState
		{
			Normal = 0,
			Hot = 1,
			Pressed = 2,
			Disabled = 3,
			Default = 4
		}

		private enum VerticalAlign
		{
			Top,
			Middle,
			Bottom
		}

		#region Fields

		/// <summary>
		/// Theme handle for the Button class, where zero means classic drawing. OnPaint opens it
		/// lazily, WmThemeChanged closes and zeroes it, and Dispose closes it.
		/// </summary>
		private IntPtr hTheme;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Shared between the input handlers, which set it and invalidate, and the paint methods,
		/// which read and correct it.
		/// </summary>
		private ThemedButtonState themedButtonState = ThemedButtonState.Normal;
		/// <summary>
		/// isMouseDown and isKeyDown keep a mouse press and a Space press from overriding each
		/// other. isMouseOver gates mouse-down and chooses Hot on key-up.
		/// </summary>
		private bool isMouseDown = false;
		private bool isMouseOver = false;
		private bool isKeyDown = false;
		private bool isDropDown = false;
		#endregion

		#region Constructors

		public ThemedButton() : base()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Hides the base FlatStyle behind a getter only, so it is kept out of the designer and
		/// cannot be set through a ThemedButton reference.
		/// </summary>
		[Browsable(false), DefaultValue(FlatStyle.Standard)]
		new public FlatStyle FlatStyle
		{
			get
			{
				return base.FlatStyle;
			}
		}

		[DefaultValue(false), Category("Appearance"), Description("Indicates whether a drop-down arrow is displayed.")]
		public bool IsDropDown
		{
			get
			{
				return this.isDropDown;
			}
			set
			{
				this.isDropDown = value;
				// Invalidate makes the next paint add or drop the drop-down mark.
				this.Invalidate();
			}
		}
		#endregion

		#region Protected methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (hTheme != IntPtr.Zero) 
				{
					HandleRef themeHandleRef = new HandleRef(this, this.hTheme);
					NativeMethods.CloseThemeData(themeHandleRef);
				}

				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The theme handle is opened once, on the first paint that finds theming available. It
			// is then reused until a theme change or dispose closes it.
			if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed()) 
			{
				if (hTheme == IntPtr.Zero) 
				{
					HandleRef hwnd = new HandleRef(this, this.Handle);
					hTheme = NativeMethods.OpenThemeData(hwnd, "Button");
				}
			}

			// A zero handle means theming is off or opening failed, so the ControlPaint path is
			// used.
			if (hTheme == IntPtr.Zero) 
			{
				Rectangle bounds = this.ClientRectangle;

				PaintStandardButton(e.Graphics, bounds);

				// A custom BackColor is filled over the face inside the one-pixel border. The
				// standard Control color leaves the drawn face as it is.
				if (this.BackColor != SystemColors.Control) 
				{
					SolidBrush backBrush = new SolidBrush(this.BackColor);
					e.Graphics.FillRectangle(backBrush, this.ClientRectangle.X + 1, this.ClientRectangle.Y + 1, this.ClientRectangle.Width - 3, this.ClientRectangle.Height - 3);
					backBrush.Dispose();
				}

				PaintImage(e.Graphics, bounds);

				// GDI text needs the raw HDC. It is released before the drop-down mark and the
				// focus rectangle are drawn through Graphics, which cannot draw while its HDC is
				// held.
				IntPtr hdc = e.Graphics.GetHdc();
				HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
				if (this.Text != null && this.Text.Length > 0)
				{
					Rectangle textRectangle = bounds;
					// Text gets a 3-pixel inset on every side, so a 75 by 23 client area gives a
					// 69 by 17 rectangle at (3, 3).
					textRectangle.X += 3;
					textRectangle.Y += 3;
					textRectangle.Width -= 6;
					textRectangle.Height -= 6;
					PaintText(hdcHandleRef, textRectangle);
				}
				e.Graphics.ReleaseHdc(hdc);

				if (this.isDropDown)
				{
					Font markFont = new Font("Marlett", this.Font.Size);
					SizeF markSize = e.Graphics.MeasureString("6", markFont);
					Brush brush = this.Enabled ? SystemBrushes.ControlText : SystemBrushes.FromSystemColor(SystemColors.GrayText);
					// The Marlett "6" is drawn as the drop-down mark, 4 pixels from the right edge
					// and centered vertically. With Width 75 and a 12-pixel mark, it starts at x =
					// 59.
					e.Graphics.DrawString("6", markFont, brush, this.Width - 4 - markSize.Width, (this.Height - markSize.Height) / 2.0f);
					markFont.Dispose();
				}

				if (this.Enabled && this.Focused && this.ShowFocusCues) 
				{
					
					Rectangle focusRectangle = new Rectangle(4, 4, this.Width - 8, this.Height - 8);
					ControlPaint.DrawFocusRectangle(e.Graphics, focusRectangle);
				}
			} 
			else 
			{
				Rectangle bounds = this.ClientRectangle;

				IntPtr hdc = e.Graphics.GetHdc();
				HandleRef hdcHandleRef = new HandleRef(e.Graphics, hdc);
				PaintThemedButton(hdcHandleRef, bounds);
				e.Graphics.ReleaseHdc(hdc);
				if (this.BackColor != SystemColors.Control) 
				{
					SolidBrush backBrush = new SolidBrush(this.BackColor);
					// The themed face keeps a wider 5-pixel margin, so a custom BackColor leaves
					// the theme's border visible.
					e.Graphics.FillRectangle(backBrush, this.ClientRectangle.X + 5, this.ClientRectangle.Y + 5, this.ClientRectangle.Width - 10, this.ClientRectangle.Height - 10);
					backBrush.Dispose();
				}

				this.PaintImage(e.Graphics, this.ClientRectangle);
				// The text is drawn through a new HDC, taken after the Graphics drawing above.
				hdc = e.Graphics.GetHdc();
				hdcHandleRef = new HandleRef(e.Graphics, hdc);
				if (this.Text != null && this.Text.Length > 0)
				{
					Rectangle textRectangle = bounds;
					textRectangle.X += 3;
					textRectangle.Y += 3;
					textRectangle.Width -= 6;
					textRectangle.Height -= 6;
					PaintText(hdcHandleRef, textRectangle);
				}
				e.Graphics.ReleaseHdc(hdc);

				if (this.isDropDown)
				{
					Font markFont = new Font("Marlett", this.Font.Size);
					SizeF markSize = e.Graphics.MeasureString("6", markFont);
					Brush brush = this.Enabled ? SystemBrushes.ControlText : SystemBrushes.FromSystemColor(SystemColors.GrayText);
					e.Graphics.DrawString("6", markFont, brush, this.Width - 4 - markSize.Width, (this.Height - markSize.Height) / 2.0f);
					markFont.Dispose();
				}

				if (this.Enabled && this.Focused && this.ShowFocusCues) 
				{
					
					// The themed focus rectangle is inset 3 pixels, one less than in the classic
					// path.
					Rectangle focusRectangle = new Rectangle(3, 3, this.Width - 6, this.Height - 6);
					ControlPaint.DrawFocusRectangle(e.Graphics, focusRectangle);
				}
			}
		}

		private void PaintImage(Graphics g, Rectangle bounds)
		{
			if (this.Image != null)
			{
				int imageX = 0;
				int imageY = 0;

				// Example: a 75-pixel-wide button with a 16-pixel image gives x = 6 for left, (75
				// - 16) / 2 = 29 for center and 75 - 16 - 4 = 55 for right. The second switch
				// picks y the same way, with a 4-pixel top or bottom margin.
				switch (this.ImageAlign) 
				{
					case ContentAlignment.TopLeft:
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.BottomLeft:
						imageX = 6;
						break;
					case ContentAlignment.TopCenter:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.BottomCenter:
						imageX = (bounds.Width - this.Image.Width) / 2;
						break;
					case ContentAlignment.TopRight:
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
						imageX = (bounds.Width - this.Image.Width) - 4;
						break;
				}

				switch (this.ImageAlign) 
				{
					case ContentAlignment.TopLeft:
					case ContentAlignment.TopCenter:
					case ContentAlignment.TopRight:
						imageY = 4;
						break;
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.MiddleRight:
						imageY = (bounds.Height - this.Image.Height) / 2;
						break;
					case ContentAlignment.BottomLeft:
					case ContentAlignment.BottomCenter:
					case ContentAlignment.BottomRight:
						imageY = (bounds.Height - this.Image.Height) - 4;
						break;
				}

				// Only classic drawing nudges a pressed image one pixel right and down. Disabled
				// images are drawn grayed against BackColor in both paths.
				if (hTheme == IntPtr.Zero) 
				{
					if (this.themedButtonState == ThemedButtonState.Pressed) 
					{
						imageX++;
						imageY++;
					}

					if (this.Enabled) 
					{
						g.DrawImage(this.Image, imageX, imageY);
					}
					else 
					{
						ControlPaint.DrawImageDisabled(g, this.Image, imageX, imageY, this.BackColor);
					}
				} 
				else 
				{
					if (this.Enabled) 
					{
						g.DrawImage(this.Image, imageX, imageY);
					}
					else 
					{
						ControlPaint.DrawImageDisabled(g, this.Image, imageX, imageY, this.BackColor);
					}
				}
			}
		}

		private void PaintStandardButton(Graphics g, Rectangle bounds)
		{
			// Only the first matching rule runs per paint. Disabled wins; then default applies
			// unless the state is Hot or Pressed; then a re-enabled button goes back to Normal;
			// then Default drops to Normal once the button is neither default nor focused.
			// PaintThemedButton repeats this ladder, and the two must stay in step.
			if (!this.Enabled) 
			{
				this.themedButtonState = ThemedButtonState.Disabled;
			} 
			else if (this.IsDefault && !(this.themedButtonState == ThemedButtonState.Pressed || this.themedButtonState == ThemedButtonState.Hot)) 
			{
				this.themedButtonState = ThemedButtonState.Default;
			} 
			else if (this.themedButtonState == ThemedButtonState.Disabled && this.Enabled) 
			{
				this.themedButtonState = ThemedButtonState.Normal;
			} 
			else if (this.themedButtonState == ThemedButtonState.Default && !(this.IsDefault || this.Focused)) 
			{
				this.themedButtonState = ThemedButtonState.Normal;
			}

			ButtonState state = ButtonState.Normal;

			// Default and Hot both draw as a Normal face here; only Disabled and Pressed change
			// the ControlPaint look.
			if (this.themedButtonState == ThemedButtonState.Default) 
			{
				state = ButtonState.Normal;
			} 
			else if (this.themedButtonState == ThemedButtonState.Disabled) 
			{
				state = ButtonState.Inactive;
			} 
			else if (this.themedButtonState == ThemedButtonState.Hot) 
			{
				state = ButtonState.Normal;
			} 
			else if (this.themedButtonState == ThemedButtonState.Pressed) 
			{
				state = ButtonState.Pushed;
			}

			// A default, focused or pressed button gets a dark outer frame, so its face is drawn
			// one pixel smaller inside that frame.
			bool isFocused = this.IsDefault || this.Focused || this.themedButtonState == ThemedButtonState.Default || this.themedButtonState == ThemedButtonState.Pressed;

			if (isFocused) 
			{
				bounds.Inflate(-1, -1);
			}

			// Pressed is drawn as a flat dark border with a filled face rather than ControlPaint's
			// sunken button.
			if (state == ButtonState.Pushed) 
			{
				ControlPaint.DrawBorder(g, bounds, SystemColors.ControlDark, ButtonBorderStyle.Solid);
				g.FillRectangle(SystemBrushes.Control, bounds.X + 1, bounds.Y + 1, bounds.Width - 2, bounds.Height - 2);
			} 
			else 
			{
				ControlPaint.DrawButton(g, bounds, state);
			}

			// Fills the interior, inset one pixel from the edge, with the nearest solid Control
			// color the device can show.
			SolidBrush eraseBrush = new SolidBrush(g.GetNearestColor(SystemColors.Control));

			g.FillRectangle(eraseBrush, bounds.X + 1, bounds.Y + 1, bounds.Width - 3, bounds.Height - 3);
			eraseBrush.Dispose();

			if (isFocused) 
			{
				// Restores the one-pixel margin and draws the frame in it. DrawRectangle covers
				// Width plus one pixels, hence the minus 1.
				bounds.Inflate(1, 1);
				g.DrawRectangle(SystemPens.WindowFrame, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
			}
		}

		private void PaintThemedButton(HandleRef hdc, Rectangle bounds)
		{
			HandleRef selfReference = new HandleRef(this, this.Handle);
			// The parent's background is drawn first, so any area the theme part leaves
			// transparent shows the parent.
			NativeMethods.DrawThemeParentBackground(selfReference, hdc, ref bounds);

			if (!this.Enabled) 
			{
				this.themedButtonState = ThemedButtonState.Disabled;
			} 
			else if (this.IsDefault && !(this.themedButtonState == ThemedButtonState.Pressed || this.themedButtonState == ThemedButtonState.Hot)) 
			{
				this.themedButtonState = ThemedButtonState.Default;
			} 
			else if (this.themedButtonState == ThemedButtonState.Disabled && this.Enabled) 
			{
				this.themedButtonState = ThemedButtonState.Normal;
			} 
			else if (this.themedButtonState == ThemedButtonState.Default && !(this.IsDefault || this.Focused)) 
			{
				this.themedButtonState = ThemedButtonState.Normal;
			}

			Rectangle textBounds = bounds;
			int state = 0;

			// Maps the internal state to the theme state id passed below: Normal 0 becomes 1, and
			// so on up to Default 4 becoming 5. A switch is needed because the enum values are one
			// lower.
			switch(this.themedButtonState)
			{
				case ThemedButtonState.Normal:
					state = 1;
					break;
				case ThemedButtonState.Hot:
					state = 2;
					break;
				case ThemedButtonState.Pressed:
					state = 3;
					break;
				case ThemedButtonState.Disabled:
					state = 4;
					break;
				case ThemedButtonState.Default:
					state = 5;
					break;
			}

			HandleRef themeHandleRef = new HandleRef(this, hTheme);
			NativeMethods.DrawThemeBackground(themeHandleRef, hdc, (int)ThemePart.Button, state, ref bounds, ref textBounds);
		}

		private void PaintText(HandleRef hdcHandleRef, Rectangle textRectangle)
		{
			uint flags = 0;

			switch(this.TextAlign) 
			{
				case ContentAlignment.TopLeft:
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.BottomLeft:
					flags = RenderTextFormat.Left;
					break;
				case ContentAlignment.TopCenter:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.BottomCenter:
					flags = RenderTextFormat.Center;
					break;
				case ContentAlignment.TopRight:
				case ContentAlignment.MiddleRight:
				case ContentAlignment.BottomRight:
					flags = RenderTextFormat.Right;
					break;
			}

			flags |= NativeMethods.DT_WORDBREAK | NativeMethods.DT_NOCLIP;

			// When ShowKeyboardCues is false, HidePrefix is added so mnemonic underlines are not
			// shown.
			if (!this.ShowKeyboardCues) 
			{
				flags |= RenderTextFormat.HidePrefix;
			}

			// ToHfont creates a new GDI font on each paint. That font is selected into the DC for
			// both DrawText calls, then the previous font is put back and the new one deleted.
			IntPtr fontHandle = this.Font.ToHfont();

			HandleRef fontHandleRef = new HandleRef(this.Font, fontHandle);
			IntPtr prevFontHandle = NativeMethods.SelectObject(hdcHandleRef, fontHandleRef);
			
			RECT originalBounds = new RECT(textRectangle.Left, textRectangle.Top, textRectangle.Right, textRectangle.Bottom);
			RECT newBounds = originalBounds;

			// The first call only measures: with CalculateRectangle the text is not drawn, and
			// newBounds receives its extent, whose height drives the vertical alignment.
			NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref newBounds, flags | RenderTextFormat.CalculateRectangle);

			int originalHeight = (originalBounds.bottom - originalBounds.top);
			int newHeight = (newBounds.bottom - newBounds.top);

			VerticalAlign vAlign = VerticalAlign.Top;

			switch(this.TextAlign) 
			{
				case ContentAlignment.MiddleLeft:
				case ContentAlignment.MiddleCenter:
				case ContentAlignment.MiddleRight:
					vAlign = VerticalAlign.Middle;
					break;
				case ContentAlignment.BottomLeft:
				case ContentAlignment.BottomCenter:
				case ContentAlignment.BottomRight:
					vAlign = VerticalAlign.Bottom;
					break;
			}

			// Example: a 69 by 17 text area with a measured height of 13 moves its top down by (17
			// - 13) / 2 = 2 for Middle. Bottom sets top to bottom minus 13, and Top leaves it
			// unchanged.
			if (vAlign == VerticalAlign.Middle)
			{
				originalBounds.top = originalBounds.top + (originalHeight - newHeight) / 2;
			}
			else if (vAlign == VerticalAlign.Bottom) 
			{
				originalBounds.top = originalBounds.bottom - newHeight;
			}

			// Only classic drawing shifts pressed text one pixel right and down, matching the
			// image offset in PaintImage.
			if (hTheme == IntPtr.Zero && this.themedButtonState == ThemedButtonState.Pressed) 
			{
				originalBounds.top++;
				originalBounds.left++;
				originalBounds.right++;
				originalBounds.bottom++;
			}

			NativeMethods.SetBkMode(hdcHandleRef, 1 /* TRANSPARENT */);

			// Only the red, green and blue bytes of ForeColor or GrayText are copied; alpha is not
			// carried.
			COLORREF textColor = new COLORREF();
			
			if (this.Enabled) 
			{
				textColor.r = this.ForeColor.R;
				textColor.g = this.ForeColor.G;
				textColor.b = this.ForeColor.B;
			}
			else
			{
				textColor.r = SystemColors.GrayText.R;
				textColor.g = SystemColors.GrayText.G;
				textColor.b = SystemColors.GrayText.B;
			}

			NativeMethods.SetTextColor(hdcHandleRef, textColor);

			NativeMethods.DrawText(hdcHandleRef, this.Text, this.Text.Length, ref originalBounds, flags);

			// The old font is restored before deleting, because a GDI object should not be deleted
			// while it is still selected into a DC.
			HandleRef prevFontHandleRef = new HandleRef(this.Font, prevFontHandle);
			NativeMethods.SelectObject(hdcHandleRef, prevFontHandleRef);
			NativeMethods.DeleteObject(fontHandleRef);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter (e);
			this.isMouseOver = true;
			// While Space holds the button down, entering with the mouse keeps the Pressed look.
			if (!this.isKeyDown) 
			{
				this.themedButtonState = ThemedButtonState.Hot;
				this.Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove (e);
			// With the mouse button held, moving outside DisplayRectangle shows Hot and moving
			// back inside shows Pressed.
			if (this.isMouseDown) 
			{
				if (this.DisplayRectangle.Contains(e.X, e.Y)) 
				{
					this.themedButtonState = ThemedButtonState.Pressed;
				} 
				else 
				{
					this.themedButtonState = ThemedButtonState.Hot;
				}

				this.Invalidate();
			}
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave (e);
			this.isMouseOver = false;
			// Leaving a focused button returns it to the Default look unless Space is held;
			// otherwise it goes to Normal.
			if (this.Focused && !this.isKeyDown) 
			{
				this.themedButtonState = ThemedButtonState.Default;
			} 
			else 
			{
				this.themedButtonState = ThemedButtonState.Normal;
			}

			this.Invalidate();
		}

		
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);
			// A press is only tracked if the pointer entered first, since OnMouseEnter is what
			// sets isMouseOver.
			if (this.isMouseOver) 
			{
				this.isMouseDown = true;
				this.themedButtonState = ThemedButtonState.Pressed;
				this.Invalidate();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			// The state is updated before base.OnMouseUp, so it is already Hot or Default when the
			// base handler runs.
			this.isMouseDown = false;
			if (this.Focused) 
			{
				this.themedButtonState = ThemedButtonState.Hot;
			} 
			else 
			{
				this.themedButtonState = ThemedButtonState.Default;
			}

			this.Invalidate();

			base.OnMouseUp (e);
		}


		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Space is ignored while the mouse holds the button, so the mouse press stays in
			// charge.
			if (e.KeyCode == Keys.Space && !this.isMouseDown) 
			{
				this.isKeyDown = true;
				this.themedButtonState = ThemedButtonState.Pressed;
				this.Invalidate();
			}

			base.OnKeyDown (e);
		}

		
		protected override void OnKeyUp(KeyEventArgs e)
		{
			// While the mouse holds the button, key-up is swallowed: the state stays as it is and
			// neither base handler runs.
			if (!this.isMouseDown) 
			{
				if (e.KeyCode == Keys.Space) 
				{
					this.isKeyDown = false;
					if (this.isMouseOver) 
					{
						this.themedButtonState = ThemedButtonState.Hot;
					} 
					else 
					{
						this.themedButtonState = ThemedButtonState.Default;
					}

					this.Invalidate();
				}
				base.OnKeyUp (e);
				// LostFocus is raised only where focus has really left.
				if (!this.Focused)
				{
					base.OnLostFocus (e);
				}
			}
		}

		protected override void WndProc(ref Message m)
		{
			// The base handles every message first; a theme change then drops the cached handle.
			base.WndProc (ref m);
            if (m.Msg == NativeMethods.WM_THEMECHANGED) 
			{
				this.WmThemeChanged();
			}
		}

		private void WmThemeChanged()
		{
			// Closing and zeroing the handle makes the next OnPaint reopen it for the new theme,
			// or stay on classic drawing if theming is now off.
			if (hTheme != IntPtr.Zero) 
			{
				HandleRef themeHandleRef = new HandleRef(this, this.hTheme);
				NativeMethods.CloseThemeData(themeHandleRef);
				this.hTheme = IntPtr.Zero;
			}
			this.Invalidate();
		}
		#endregion

		#region Private methods
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}		
#endregion
	}
}
