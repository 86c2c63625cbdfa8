/*
 * Extends the stock numeric up-down so that, under an active theme, its spin buttons are drawn
 * with the system Spin theme in normal, hover, pressed and disabled states, and bad input is
 * refused with a beep and an error balloon. The constructor takes the base control's button strip
 * and edit box and hooks painting only when theming is available. The mouse overrides set flags
 * and invalidate the strip, and its Paint handler maps those flags to theme states. The theme
 * handle is opened on first paint and kept until Dispose, and while it is zero all mouse tracking
 * is skipped.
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
	[ToolboxBitmap(typeof(NumericUpDown))]
	public class ThemedNumericUpDown : NumericUpDown
	{
		private EditBalloonToolTip editBalloonToolTip;
		private bool isMouseOverUp, isMouseOverDown;
		private bool isMouseDownUp, isMouseDownDown;
		private Control upDownButtons;
		private TextBox editControl;
		/// <summary>
		/// Spin theme handle, zero until the first themed paint opens it; a non-zero value is also
		/// what switches on the mouse tracking below.
		/// </summary>
		private IntPtr hTheme;
		private System.ComponentModel.Container components = null;

		#region Properties
		/// <summary>
		/// Get or set the current value of the 
		/// <see cref="LanteRia.Components.WindowsUI.ThemedNumericUpDown" />.
		/// </summary>
		/// <value>
		/// The current value of the <see cref="LanteRia.Components.WindowsUI.ThemedNumericUpDown" />.
		/// </value>
		[Bindable(true)]
		[DefaultValue(0)]
		[Description("The current value of the numeric up-down.")]
		[Category("Appearance")]
		public new decimal Value
		{
			get
			{
				// If reading the base value throws a format or overflow error, Minimum is returned
				// instead, so callers always get a number.
				try
				{
					return base.Value;
				}
				catch (System.FormatException)
				{
					return this.Minimum;
				}
				catch (System.OverflowException)
				{
					return this.Minimum;
				}
			}
			set
			{
				base.Value = value;
			}
		}
		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor.  Initializes a new instance of the
		/// <see cref="LanteRia.Components.WindowsUI.ThemedNumericUpDown" />
		/// class.
		/// </summary>
		public ThemedNumericUpDown()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// Relies on the base control adding its button strip as the first child and its edit
			// box as the second; the cast below throws if that order is different.
			upDownButtons = this.Controls[0];

			editControl = (TextBox)this.Controls[1];
			editControl.Leave += new EventHandler(editControl_Leave);

			if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed())
			{
				upDownButtons.Paint += new PaintEventHandler(upDownButtons_Paint);
				upDownButtons.MouseLeave += new EventHandler(upDownButtons_MouseLeave);

			}
		}
		#endregion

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
			this.editBalloonToolTip = new EditBalloonToolTip();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.editBalloonToolTip.Icon = BalloonIcon.Error;
			this.editBalloonToolTip.Title = "Not allowed";
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

		private void upDownButtons_Paint(object sender, PaintEventArgs e)
		{
			if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed() && hTheme == IntPtr.Zero)
			{
				HandleRef hWnd = new HandleRef(this, this.Handle);
				this.hTheme = NativeMethods.OpenThemeData(hWnd, "Spin");
			}

			if (hTheme != IntPtr.Zero)
			{
				// Both halves are sized from the control height. For a height of 20, buttonHeight
				// is 16, so the upper button spans Y -1 to 8 and the lower one Y 8 to 17, both 17
				// pixels wide.
				int buttonHeight = this.Height - 4;

				RECT spinnerRectangle = new RECT(0, -1,17, buttonHeight / 2);
				RECT spinnerDownRectangle = new RECT(0, (buttonHeight / 2), 17, buttonHeight + 1);

				// The device context must be released before the handler returns, because the
				// Graphics object cannot draw while it is held.
				IntPtr hdc = e.Graphics.GetHdc();

				HandleRef hdcUpDown = new HandleRef(upDownButtons, hdc);
				HandleRef themeRef = new HandleRef(this, this.hTheme);

				int spinnerState;
				int spinnerDownState;

				// Pressed wins over hover: state 3 when pressed, 2 when hovered and 1 otherwise,
				// with state 4 for both halves when the control is disabled.
				if (Enabled)
				{
					if (isMouseDownUp)
					{
						spinnerState = 3;
					}
					else if (isMouseOverUp)
					{
						spinnerState = 2;
					}
					else
					{
						spinnerState = 1;
					}

					if (isMouseDownDown)
					{
						spinnerDownState = 3;
					}
					else if (isMouseOverDown)
					{
						spinnerDownState = 2;
					}
					else
					{
						spinnerDownState = 1;
					}
				}
				else
				{
					spinnerState = 4;
					spinnerDownState = 4;
				}

				NativeMethods.DrawThemeBackground(themeRef, hdcUpDown, 1, spinnerState, ref spinnerRectangle, ref spinnerRectangle);
				NativeMethods.DrawThemeBackground(themeRef, hdcUpDown, 2, spinnerDownState, ref spinnerDownRectangle, ref spinnerDownRectangle);

				e.Graphics.ReleaseHdc(hdc);
			}
		}

		/// <summary>
		/// Gets the creation parameters of the control. When the application is themed
		/// the EDIT window class is used.
		/// </summary>
		/// <value>A <see cref="CreateParams" /> containing creation parameters for this control.</value>
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed())
				{
					cp.ClassName = "EDIT";
				}
				return cp;
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (hTheme != IntPtr.Zero)
			{
				// X comes from the cursor position mapped into the button strip and Y from the
				// event; only presses inside the 0 to 17 pixel wide strip count.
				Point point = upDownButtons.PointToClient(Cursor.Position);

				if (0 <= point.X && point.X <= 17)
				{
					// Fixed bands: Y from -1 to 7 presses the upper button and 8 to 16 the lower
					// one. A press outside both sets neither flag but still repaints.
					if (-1 <= e.Y && e.Y < 8)
					{
						this.isMouseDownUp = true;
					}
					else if (8 <= e.Y && e.Y < 17)
					{
						this.isMouseDownDown = true;
					}

					upDownButtons.Invalidate();
				}
			}

			base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (hTheme != IntPtr.Zero)
			{
				isMouseDownUp = false;
				isMouseDownDown = false;

				upDownButtons.Invalidate();
			}

			base.OnMouseUp(e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			//Don't want to hover if button is already down.
			if (hTheme != IntPtr.Zero && e.Button == MouseButtons.None)
			{
				// Repaints only when a flag actually flips, so moving within one band does not
				// redraw on every mouse move.
				bool anythingChanged = false;
				if (-1 <= e.Y && e.Y < 8)
				{
					if (!this.isMouseOverUp)
					{
						this.isMouseOverUp = true;
						anythingChanged = true;
					}
				}
				else
				{
					if (this.isMouseOverUp)
					{
						this.isMouseOverUp = false;
						anythingChanged = true;
					}
				}

				if (8 <= e.Y && e.Y < 17)
				{
					if (!this.isMouseOverDown)
					{
						this.isMouseOverDown = true;
						anythingChanged = true;
					}
				}
				else
				{
					if (this.isMouseOverDown)
					{
						this.isMouseOverDown = false;
						anythingChanged = true;
					}
				}

				if (anythingChanged)
					upDownButtons.Invalidate();
			}

			base.OnMouseMove(e);
		}

		private void upDownButtons_MouseLeave(object sender, EventArgs e)
		{
			if (hTheme != IntPtr.Zero)
			{
				if ((isMouseOverUp || isMouseOverDown))
				{
					isMouseOverUp = false;
					isMouseOverDown = false;

					upDownButtons.Invalidate();
				}
			}
		}

		protected override void OnTextBoxKeyPress(object source, KeyPressEventArgs e)
		{
			// A second decimal point is refused here with a beep, before the base handler checks
			// the key.
			if (e.KeyChar == '.' && base.Text.IndexOf('.') > -1)
			{
				e.Handled = true;
				NativeMethods.MessageBeep(uint.MaxValue);
			}

			base.OnTextBoxKeyPress (source, e);

			// Handled is true when either this check or the base refused the key. The balloon text
			// then follows the current mode, with hexadecimal checked first.
			if (e.Handled && editBalloonToolTip.IsSupported)
			{
				if (this.Hexadecimal)
				{
					editBalloonToolTip.SetToolTip(editControl, "You can only enter a valid hexadecimal here.");
				}
				else if (this.DecimalPlaces > 0)
				{
					editBalloonToolTip.SetToolTip(editControl, "You can only enter a valid decimal here.");
				}
				else
				{
					editBalloonToolTip.SetToolTip(editControl, "You can only enter a valid integer here.");
				}
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
			{
				bool result = false;
				IDataObject dataObject = Clipboard.GetDataObject();
				// Builds the text the box would hold after the paste by replacing the selection
				// with the clipboard text. For example, with text 12, the cursor at 1 and nothing
				// selected, pasting 5 gives 152.
				string newText = base.Text.Substring(0, editControl.SelectionStart) + (string)(dataObject.GetData(DataFormats.Text)) + base.Text.Substring(editControl.SelectionStart + editControl.SelectionLength);
				try
				{
					// In hexadecimal mode the candidate must parse as a hexadecimal integer, with
					// decimal places as a decimal, otherwise as a 32-bit integer; a format or
					// overflow error leaves result false.
					if (this.Hexadecimal)
					{
						Convert.ToInt32(newText, 16);
					}
					else if (base.DecimalPlaces > 0)
					{
						Convert.ToDecimal(newText);
					}
					else
					{
						Convert.ToInt32(newText);
					}
					result = true;
				}
				catch (System.FormatException) {}
				catch (OverflowException) {}


				if (!result)
				{
					NativeMethods.MessageBeep(uint.MaxValue);
				
					if (editBalloonToolTip.IsSupported)
					{
						if (this.Hexadecimal)
						{
							editBalloonToolTip.SetToolTip(editControl, "You can only enter a valid hexadecimal here.");
						}
						else if (this.DecimalPlaces > 0)
						{
							editBalloonToolTip.SetToolTip(editControl, "You can only enter a valid decimal here.");
						}
						else
						{
							editBalloonToolTip.SetToolTip(editControl, "You can only enter a valid integer here.");
						}
					}
				}

				// Returning true marks the key as handled, so a refused paste never reaches the
				// edit box. Returning false lets the message continue, so the edit box performs a
				// valid paste.
				return !result;	
			}

			return base.ProcessCmdKey (ref msg, keyData);
		}

		private void editControl_Leave(object sender, EventArgs e)
		{
			try
			{
				// Reading base.Value makes the base class parse the typed text. The result is
				// dropped and parse errors are swallowed, so leaving the box never throws.
				decimal parsedValue = base.Value;
			}
			catch (System.FormatException){}
			catch (System.OverflowException){}
		}
	}
}
