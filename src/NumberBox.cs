/*
 * A text box that accepts only text parsing as a decimal, checking each typed key, each paste and
 * each assigned Text against the culture's sign, currency, decimal and group symbols and a
 * significant-figure limit. Keystrokes go through IsValid(char), while pastes, Text assignments
 * and leaving the control go through IsValid(string). IsValid(string) also sets the shared flags
 * lengthExceeded and overflowExceptionOccurred. NotifyInvalidInput then uses lengthExceeded to
 * pick its balloon message, and the Text setter and OnLeave use overflowExceptionOccurred to
 * clamp. Value parses Text on read and, on write, clamps into Minimum..Maximum and formats back
 * into Text. So every assignment to Value goes through the Text setter again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Globalization;
using System.Text.RegularExpressions;

namespace LanteRia.Components.WindowsUI
{
    [ToolboxBitmap(typeof(NumberBox), "NumberBox.bmp")]
    public class NumberBox : TextBox
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
		/// <summary>
		/// These symbols are read once from the culture current at construction, and only their
		/// first character is kept, so a symbol longer than one character is matched by its first
		/// character alone.
		/// </summary>
		private readonly char currencySymbol = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol[0];
		private readonly char decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
		private readonly char groupSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator[0];
		private readonly char negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign[0];
		private ContextMenu contextMenu;
		private EditBalloonToolTip editBalloonToolTip;
		private MenuItem undoMenuItem;
		private MenuItem separator1MenuItem;
		private MenuItem cutMenuItem;
		private MenuItem copyMenuItem;
		private MenuItem pasteMenuItem;
		private MenuItem deleteMenuItem;
		private MenuItem separator2MenuItem;
		private MenuItem selectAllMenuItem;
		/// <summary>
		/// Passed to decimal.ToString wherever Value is written back, so null gives the general
		/// numeric format.
		/// </summary>
		private string format = null;
		private bool allowEmpty = false;
		private bool allowCurrencySymbol = false;
		private bool allowDecimalSeparator = false;
		private bool allowGroupSeparator = false;
		private bool allowNegativeSign = false;
		private decimal minimum = 0;
		private decimal maximum = decimal.MaxValue;
		/// <summary>
		/// 29 is the most digits a decimal value can hold.
		/// </summary>
		private int maxSignificantFigures = 29;
		private bool trimInsignificantZeros = true;
		/// <summary>
		/// Cleared at the start of IsValid(char) for printable keys and set when the digit limit
		/// blocks input, so NotifyInvalidInput can pick the digit-limit message over the symbol
		/// message.
		/// </summary>
		private bool lengthExceeded = false;
		/// <summary>
		/// Set by IsValid(string) when parsing overflows decimal and cleared at the start of each
		/// such check, and read by the Text setter and OnLeave to clamp to Maximum or Minimum
		/// instead of resetting to zero.
		/// </summary>
		private bool overflowExceptionOccurred = false;
		/// <summary>
		/// Set while the Text setter replaces a refused value by 0.
		/// </summary>
		private bool fallingBack = false;

		/// <summary>
		/// Raised from OnTextChanged, so it fires on every text change, including partial input
		/// such as a lone sign.
		/// </summary>
		public event EventHandler ValueChanged;

        public NumberBox()
        {
            //
            // Required for Windows Form Designer support
            //
			InitializeComponent();

			// initialize context menu...

			this.undoMenuItem = new MenuItem("&Undo");
			// InitializeComponent must run first because it creates contextMenu, which these items
			// are added to.
			this.undoMenuItem.Click += new EventHandler(undoMenuItem_Click);
			this.contextMenu.MenuItems.Add(this.undoMenuItem);

			this.separator1MenuItem = new MenuItem("-");
			this.contextMenu.MenuItems.Add(this.separator1MenuItem);

			this.cutMenuItem = new MenuItem("Cu&t");
			this.cutMenuItem.Click += new EventHandler(cutMenuItem_Click);
			this.contextMenu.MenuItems.Add(this.cutMenuItem);

			this.copyMenuItem = new MenuItem("&Copy");
			this.copyMenuItem.Click += new EventHandler(copyMenuItem_Click);
			this.contextMenu.MenuItems.Add(this.copyMenuItem);

			this.pasteMenuItem = new MenuItem("&Paste");
			this.pasteMenuItem.Click += new EventHandler(pasteMenuItem_Click);
			this.contextMenu.MenuItems.Add(this.pasteMenuItem);

			this.deleteMenuItem = new MenuItem("&Delete");
			this.deleteMenuItem.Click += new EventHandler(deleteMenuItem_Click);
			this.contextMenu.MenuItems.Add(this.deleteMenuItem);

			this.separator2MenuItem = new MenuItem("-");
			this.contextMenu.MenuItems.Add(this.separator2MenuItem);

			this.selectAllMenuItem = new MenuItem("Select &All");
			this.selectAllMenuItem.Click += new EventHandler(selectAllMenuItem_Click);
			this.contextMenu.MenuItems.Add(this.selectAllMenuItem);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
                // The menu is made outside components, so it is disposed here.
                this.contextMenu.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.editBalloonToolTip = new EditBalloonToolTip();
			this.contextMenu = new ContextMenu();

			//
			// editBalloonToolTip
			//
			this.editBalloonToolTip.Icon = BalloonIcon.Error;
			this.editBalloonToolTip.Title = "Not allowed";

			//
			// contextMenu
			//
			this.contextMenu.Popup += new EventHandler(contextMenu_Popup);

			//
			// this
			//
			this.ContextMenu = this.contextMenu;
			this.Text = "0";
        }
        #endregion

		/// <summary>
		/// True for null or zero-length text; a lone symbol such as "-" is not empty.
		/// </summary>
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				return (this.Text == null || this.Text.Length == 0);
			}
		}

		/// <summary>
		/// Rejected keys are marked handled so the base TextBox never inserts them, and
		/// base.OnKeyPress still runs so KeyPress subscribers see every key.
		/// </summary>
		protected override void OnKeyPress(KeyPressEventArgs e) 
		{
			if (! this.IsValid(e.KeyChar))
			{
				this.NotifyInvalidInput();
				e.Handled = true;
			}
			base.OnKeyPress (e);
		}

		#region Number
		/// <summary>
		/// Counts digits after trimming trailing zeros, but only when the culture's decimal
		/// separator is present. For example, "12.500" becomes "12.5", giving 3, while "1200"
		/// gives 4 and "0.05" gives 3, because leading zeros are counted.
		/// </summary>
		private int GetSignificantFigureCount(string text)
		{
			if (text.IndexOf(this.decimalSeparator) > -1)
			{
				text = text.TrimEnd('0');
			}
			return Regex.Matches(text, "[0-9]").Count;
		}

		/// <summary>
		/// Removes trailing fractional zeros by rebuilding the string. For example, 1.500 gives
		/// "1.5", which parses to 1.5. When the value's string has no '.', the value is returned
		/// unchanged.
		/// </summary>
		private decimal GetValueInsignificantZerosTrimmed(decimal value)
		{
			string valueString = value.ToString();
			if (valueString.IndexOf('.') > -1)
			{
				string beforeDecimal = valueString.Substring(0, valueString.IndexOf('.'));
				string afterDecimal = valueString.Substring(valueString.IndexOf('.')+1, valueString.Length - valueString.IndexOf('.')-1);
				afterDecimal = afterDecimal.TrimEnd('0');
				// When every fractional digit is zero, this parses a string such as "2.", which
				// yields 2.
				return decimal.Parse(beforeDecimal + '.' + afterDecimal);
			}
			else
			{
				return value;
			}
		}

		/// <summary>
		/// Hidden from the property grid, and the getter only passes the base length through.
		/// </summary>
		[DefaultValue(10)]
		[Browsable(false)]
		public override int MaxLength 
		{
			get
			{
				return base.MaxLength;
			}
		}
		#endregion	

		#region Format
		/// <summary>
		/// Holds the format string used for every write-back of Value.
		/// </summary>
		[Category("Appearance")]
		[Description("A string specifying the formatting to use.")]
		[DefaultValue(null)]
		public string Format
		{
			get
			{
				return this.format;
			}
			set
			{
				this.format = value;
			}
		}
		#endregion

		#region AllowEmpty
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether to allow the text to be an empty string.")]
		public bool AllowEmpty
		{
			get
			{
				return this.allowEmpty;
			}
			set
			{
				this.allowEmpty = value;
			}
		}
		#endregion

		[Category("Appearance")]
		[DefaultValue(true)]
		[Description("Indicates whether to remove trailing zeros after the decimal separator.")]
		public bool TrimInsignificantZeros
		{
			get
			{
				return trimInsignificantZeros;
			}
			set
			{
				trimInsignificantZeros = value;
			}
		}

		#region AllowNegativeSign
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether to allow the current region's negative sign to be entered.")]
		public bool AllowNegativeSign
		{
			get
			{
				return this.allowNegativeSign;
			}
			set
			{
				this.allowNegativeSign = value;
			}
		}
		#endregion

		#region AllowDecimalSeparator
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether to allow the current region's decimal separator to be entered.")]
		public bool AllowDecimalSeparator
		{
			get
			{
				return this.allowDecimalSeparator;
			}
			set
			{
				this.allowDecimalSeparator = value;
			}
		}
		#endregion

		#region AllowGroupSeparator
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether to allow the current region's group separator to be entered.")]
		public bool AllowGroupSeparator
		{
			get
			{
				return this.allowGroupSeparator;
			}
			set
			{
				this.allowGroupSeparator = value;
			}
		}
		#endregion

		#region AllowCurrencySymbol
		[Category("Appearance")]
		[DefaultValue(false)]
		[Description("Indicates whether to allow the current region's currency symbol to be entered.")]
		public bool AllowCurrencySymbol
		{
			get
			{
				return this.allowCurrencySymbol;
			}
			set
			{
				this.allowCurrencySymbol = value;
			}
		}
		#endregion

		#region Min
		[Category("Appearance")]
		[Description("The minimum allowed value.")]
		public decimal Minimum
		{
			get
			{
				return this.minimum;
			}
			set
			{
				this.minimum = value;
			}
		}

		/// <summary>
		/// Reset and ShouldSerialize methods follow the designer naming pattern, so the designer
		/// stores Minimum only when it differs from 0.
		/// </summary>
		private void ResetMinimum()
		{
			this.minimum = 0;
		}

		private bool ShouldSerializeMinimum()
		{
			return (this.minimum != 0);
		}
		#endregion

		#region Max
		[Category("Appearance")]
		[Description("The maximum allowed value.")]
		public decimal Maximum
		{
			get
			{
				return this.maximum;
			}
			set
			{
				this.maximum = value;
			}
		}

		private void ResetMaximum()
		{
			this.maximum = decimal.MaxValue;
		}

		private bool ShouldSerializeMaximum()
		{
			return (this.maximum != decimal.MaxValue);
		}
		#endregion	

		#region MaxSignificantFigures
		[Category("Appearance")]
		[Description("The maximum number of significant figures that the user can type in the number box control. A value of -1 indicates that there is no limit on the number of significant figures.")]
		[DefaultValue(29)]
		public int MaxSignificantFigures
		{
			get
			{
				return this.maxSignificantFigures;
			}
			set
			{
				this.maxSignificantFigures = value;
			}
		}
		#endregion

		#region Text
		[Bindable(true)]
		[DefaultValue("0")]
		[Description("The text associated with this control.")]
		[Category("Appearance")]
		public new string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				// An empty value is stored as-is only with AllowEmpty; otherwise assigning Value =
				// 0 routes back through this setter with "0" formatted.
				if (value == null || value.Length == 0)
				{
					if (this.allowEmpty)
					{
						base.Text = value;
					}
					else
					{
						this.Value = 0;
					}
				}
				else if (this.IsValid(value))
				{
					base.Text = value;
				}
				else if (this.overflowExceptionOccurred)
				{
					// The sign of the rejected value chooses between Maximum and Minimum.
					if (value.IndexOf('-') == -1)
					{
						this.Value = this.maximum;
					}
					else
					{
						this.Value = this.minimum;
					}
				}
				else if (!this.fallingBack)
				{
					// Any other unparsable value, such as "abc", is replaced by 0.
					this.fallingBack = true;
					this.Value = 0;
					this.fallingBack = false;
				}
				else
				{
					// The text of that 0 is refused too, as Format "C" gives without
					// AllowCurrencySymbol; it is shown as written, not replaced again without end.
					base.Text = value;
				}
			}
		}
		#endregion

		#region Value
		[Bindable(true)]
		[Category("Appearance")]
		[Description("The value displayed in the number box.")]
		public decimal Value
		{
			get
			{
				decimal result;
				// A lone currency symbol, decimal separator or negative sign is partial input
				// typed so far, so it reads as 0 rather than failing to parse.
				if (this.Text == null || this.Text.Length == 0 || this.Text == this.currencySymbol.ToString() || this.Text == this.decimalSeparator.ToString() || this.Text == this.negativeSign.ToString())
				{
					result = 0;
				}
				else
				{
					try
					{
						if (this.allowCurrencySymbol)
						{
							// NumberStyles.Currency lets the currency symbol parse; the plain
							// overload would reject it.
							result = decimal.Parse(this.Text, NumberStyles.Currency);
						}
						else
						{
							result = decimal.Parse(this.Text);
						}
					}
					catch (ArgumentNullException)
					{
						result = 0;
					}
					catch (FormatException)
					{
						result = 0;
					}
					catch (OverflowException)
					{
						// An overflowing text reads as Maximum regardless of its sign.
						result = this.maximum;
					}
				}
				return result;
			}
			set
			{
				// Clamps before formatting. For example, with Minimum 0 and Maximum 100, setting
				// 150 writes "100", and the Text setter then validates that string again.
				if (value < this.minimum)
				{
					this.Text = this.minimum.ToString(this.format);
				}
				else if (value > this.maximum)
				{
					this.Text = this.maximum.ToString(this.format);
				}
				else
				{
					this.Text = value.ToString(this.format);
				}
			}
		}

		/// <summary>
		/// Value is stored by the designer only when nonzero, and a reset writes "0" through the
		/// validating Text setter.
		/// </summary>
		private bool ShouldSerializeValue()
		{
			return (this.Value != 0);
		}

		private void ResetValue()
		{
			this.Text = "0";
		}
		#endregion

		private int GetNumeralCount(string text)
		{
			return Regex.Matches(text, "[0-9]").Count;
		}

		/// <summary>
		/// Returns Text with the selected range cut out. For example, "12345" with SelectionStart 1
		/// and SelectionLength 2 gives "1" + "45" = "145". When the selection runs to the end,
		/// secondPart stays null and only firstPart is returned.
		/// </summary>
		private string GetUnselectedText()
		{
			string firstPart = this.Text.Substring(0, this.SelectionStart);
			int secondPartIndex = this.SelectionStart + this.SelectionLength;
			string secondPart = null;
			if (secondPartIndex < this.Text.Length)
			{
				secondPart = this.Text.Substring(secondPartIndex, this.Text.Length - secondPartIndex);
			}
			return firstPart + secondPart;
		}

		/// <summary>
		/// Judges a key against the text as it will be once the key replaces the current selection.
		/// </summary>
		private bool IsValid(char keyChar)
		{
			// Control characters such as backspace and Ctrl combinations always pass, so editing
			// and shortcut keys are never blocked here.
			if (Char.IsControl(keyChar))
			{
				return true;
			}
			this.lengthExceeded = false;
			string unselectedText;
			if (this.SelectionLength == 0)
			{
				unselectedText = this.Text;
			}
			else
			{
				unselectedText = this.GetUnselectedText();
			}
			if (Char.IsNumber(keyChar))
			{
				// A digit is allowed while the significant figures of the remaining text are below
				// the limit, or always when the limit is -1.
				if (this.maxSignificantFigures == -1 || this.GetSignificantFigureCount(unselectedText) < this.maxSignificantFigures)
				{
					return true;
				}
				else
				{
					// At the limit, a '0' typed after the '.' is still allowed because trailing
					// fractional zeros are not counted. For example, with a limit of 3 and text
					// "12.5", a '0' at the end gives "12.50".
					if (this.allowDecimalSeparator && keyChar == '0' && this.Text.IndexOf(this.decimalSeparator) > -1 && this.Text.IndexOf(this.decimalSeparator) < this.SelectionStart)
					{
						return true;
					}
					else
					{
						this.lengthExceeded = true;
						return false;
					}
				}
			}
			else if (keyChar == this.negativeSign)
			{
				if (this.allowNegativeSign)
				{
					// At most one sign, placed either first or directly after a leading currency
					// symbol. For example, with "$5" and the caret at 1, typing it gives "$-5".
					if (unselectedText.IndexOf(this.negativeSign) == -1 && (this.SelectionStart == 0 || (this.SelectionStart == 1 && this.Text != null && this.Text.Length > 0 && this.Text[0] == this.currencySymbol)))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else if (keyChar == this.currencySymbol)
			{
				if (this.allowCurrencySymbol)
				{
					// At most one currency symbol, at any position.
					if (unselectedText.IndexOf(this.currencySymbol) == -1)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else if (keyChar == this.decimalSeparator)
			{
				if (this.allowDecimalSeparator)
				{
					// At most one decimal separator, and only once a digit exists, so typing
					// cannot start with the separator.
					if (unselectedText.IndexOf(this.decimalSeparator) == -1 && GetNumeralCount(unselectedText) > 0)
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				else
				{
					return false;
				}
			}
			else if (keyChar == this.groupSeparator)
			{
				if (this.allowGroupSeparator)
				{
					// A group separator needs a digit somewhere and must follow a character that
					// is not itself a separator, currency symbol or sign. For example, "1,,2" is
					// refused.
					if (GetNumeralCount(unselectedText) > 0 && this.SelectionStart > 0 && Text[this.SelectionStart - 1] != this.groupSeparator && Text[this.SelectionStart - 1] != this.decimalSeparator && Text[this.SelectionStart - 1] != this.currencySymbol && Text[this.SelectionStart - 1] != this.negativeSign)
					{
						// Also refused directly before another group separator, a currency symbol
						// or a sign; at the end of the text it is allowed.
						if (this.SelectionStart == this.Text.Length || (Text[this.SelectionStart] != this.groupSeparator && Text[this.SelectionStart] != this.currencySymbol && Text[this.SelectionStart] != this.negativeSign))
						{
							return true;
						}
					}
					return false;
				}
				else
				{
					return false;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Validates a whole candidate string for the Text setter, pastes, the paste menu item and
		/// OnLeave; range checks against Minimum and Maximum are left to the Value setter.
		/// </summary>
		private bool IsValid(string text)
		{
			this.overflowExceptionOccurred = false;
			if (text == null || text.Length == 0)
			{
				if (this.allowEmpty)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			if (GetNumeralCount(text) == 0)
			{
				if (this.allowEmpty)
				{
					// Text with no digits, such as "-" or "$", counts as valid only with
					// AllowEmpty, and where it is the shown text it is cleared as a side effect.
					if (text == base.Text)
					{
						this.Text = string.Empty;
					}
					return true;
				}
				else
				{
					return false;
				}
			}
			try
			{
				decimal number;
				// Without the currency flag, decimal.Parse uses the current culture's number
				// style, which accepts a sign, a decimal separator and group separators.
				if (this.allowCurrencySymbol)
				{
					number = decimal.Parse(text, NumberStyles.Currency);
				}
				else
				{
					number = decimal.Parse(text);
				}
				// A sign or a fraction stands only where its flag allows it, as for typed keys, and
				// so does the symbol, as in "-0" or "2.0", unless a Format writes it for the number.
				if ((number < 0 && !this.allowNegativeSign) || (number != decimal.Truncate(number) && !this.allowDecimalSeparator))
				{
					return false;
				}
				if ((string.IsNullOrEmpty(this.format) || text != number.ToString(this.format)) && ((text.IndexOf(this.negativeSign) > -1 && !this.allowNegativeSign) || (text.IndexOf(this.decimalSeparator) > -1 && !this.allowDecimalSeparator)))
				{
					return false;
				}
				// Digits are counted on the parsed number's own string, so grouping symbols and
				// the currency sign never count. For example, "1,234.50" parses to 1234.50 and
				// counts 5; -1 turns the limit off.
				if (maxSignificantFigures == -1 || GetSignificantFigureCount(number.ToString()) <= maxSignificantFigures)
				{
					return true;
				}
				else
				{
					this.lengthExceeded = true;
					return false;
				}
			}
			catch (ArgumentNullException)
			{
				return false;
			}
			catch (FormatException)
			{
				return false;
			}
			catch (OverflowException)
			{
				this.overflowExceptionOccurred = true;
				return false;
			}
		}

		/// <summary>
		/// On leaving, the text is normalised: a separator pair is repaired, invalid or overflowing
		/// text is clamped or zeroed, and the result is rewritten through Format.
		/// </summary>
		protected override void OnLeave(EventArgs e) 
		{
			// The pass is skipped only for empty text when AllowEmpty is set, so an allowed empty
			// box stays empty.
			if (! this.allowEmpty || ! this.IsEmpty) 
			{
				// ",." arises from typing a group separator right before the decimal point; for
				// example, "1,.5" becomes "1.5".
				if (base.Text.IndexOf(",.") > -1)
				{
					base.Text = base.Text.Replace(",.", ".");
				}
				// For invalid text, Value is compared against the limits first; an overflowing
				// text already reads as Maximum through the Value getter.
				if (! this.IsValid(this.Text))
				{
					if (this.Value < this.minimum)
					{
						this.Value = this.minimum;
					}
					else if (this.Value > this.maximum)
					{
						this.Value = this.maximum;
					}
					else if (this.overflowExceptionOccurred)
					{
						if (this.Text.IndexOf('-') == -1)
						{
							this.Value = this.maximum;
						}
						else
						{
							this.Value = this.minimum;
						}
					}
					else
					{
						this.Value = 0;
					}
				}
				else
				{
					// Assigning Value also clamps into Minimum..Maximum through the Value setter.
					this.Value = this.trimInsignificantZeros ? GetValueInsignificantZerosTrimmed(this.Value) : this.Value;
				}
				// Writes base.Text directly, bypassing the Text setter. For example, with a null
				// Format, "1,000" is rewritten as "1000".
				base.Text = this.Value.ToString(this.format);
			}
			base.OnLeave (e);
		}

		/// <summary>
		/// Beeps every time, but shows the balloon only when the tooltip reports support, with a
		/// digit-limit message taking priority over the allowed-symbols message.
		/// </summary>
		private void NotifyInvalidInput()
		{
			NativeMethods.MessageBeep(0xFFFFFFFF);
			if (this.editBalloonToolTip.IsSupported)
			{
				string message;
				if (this.lengthExceeded)
				{
					message = string.Format("You can only enter up to {0} digit(s).", this.maxSignificantFigures);
				}
				else
				{
					if (this.allowNegativeSign && this.allowCurrencySymbol)
					{
						if (this.allowDecimalSeparator)
						{
							message = string.Format("You can only enter a valid decimal in currency format.\r\nThe following symbols are allowed: {0} {1} and {2}", this.negativeSign, this.currencySymbol, this.decimalSeparator);
						}
						else
						{
							message = string.Format("You can only enter a valid integer in currency format.\r\nThe following symbols are allowed: {0} and {1}", this.negativeSign, this.currencySymbol);
						}
					}
					else
					{
						if (this.allowNegativeSign)
						{
							if (this.allowDecimalSeparator)
							{
								message = string.Format("You can only enter a valid decimal.\r\nThe following symbols are allowed: {0} and {1}", this.negativeSign, this.decimalSeparator);
							}
							else
							{
								message = string.Format("You can only enter a valid integer.\r\nThe following symbols are allowed: {0}", this.negativeSign);
							}
						}
						else
						{
							if (this.allowCurrencySymbol)
							{
								if (this.allowDecimalSeparator)
								{
									char decimalChar;
									// Re-reads the culture separator here and falls back to '.'
									// when the culture gives an empty string.
									if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == null || CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.Length == 0)
									{
										decimalChar = '.';
									}
									else
									{
										decimalChar = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
									}
									message = string.Format("You can only enter a valid decimal in currency format.\r\nThe following symbols are allowed: {0} {1}", this.currencySymbol, decimalChar);
								}
								else
								{
									message = string.Format("You can only enter a valid integer in currency format.\r\nThe following symbols are allowed: {0}", this.currencySymbol);
								}
							}
							else
							{
								if (this.allowDecimalSeparator)
								{
									message = "You can only enter a valid decimal.";
								}
								else
								{
									message = "You can only enter a valid integer.";
								}
							}
						}
					}
				}
				editBalloonToolTip.SetToolTip(this, message);
			}
		}
	
		/// <summary>
		/// Ctrl+V and Shift+Insert are checked before the TextBox pastes. The clipboard text is
		/// spliced into the selection, and the resulting string is validated.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) 
		{
			if (keyData == (Keys.Control | Keys.V) || keyData == (Keys.Shift | Keys.Insert))
			{
				IDataObject dataObj = Clipboard.GetDataObject();
				if (IsValid(base.Text.Substring(0, this.SelectionStart) + (string)dataObj.GetData(DataFormats.Text) + base.Text.Substring(this.SelectionStart + this.SelectionLength)))
				{
					// Returning false leaves the key unprocessed, so the normal paste goes ahead;
					// returning true swallows it.
					return false;
				}
				else
				{
					return true;
				}
			}
			else
			{
				return base.ProcessCmdKey (ref msg, keyData);
			}
		}

		/// <summary>
		/// Called from the menu's Popup handler, so item states reflect the selection and clipboard
		/// at the moment the menu opens.
		/// </summary>
		private void EnableDisableMenuItems()
		{
			this.undoMenuItem.Enabled = this.CanUndo;
			this.cutMenuItem.Enabled = this.SelectionLength > 0;
			this.copyMenuItem.Enabled = this.SelectionLength > 0;
			this.deleteMenuItem.Enabled = this.SelectionLength > 0;
			// Select All is disabled only when the whole text is already selected.
			this.selectAllMenuItem.Enabled = (this.SelectionStart > 0 || this.Text == null || this.SelectionLength < this.Text.Length);
			IDataObject dataObj = Clipboard.GetDataObject();
			if (dataObj.GetDataPresent(DataFormats.Text))
			{
				if (this.SelectionStart > -1)
				{
					// Paste is enabled only if splicing the clipboard text into the selection
					// yields text that IsValid(string) accepts, the same test ProcessCmdKey
					// applies.
					if (IsValid(this.Text.Substring(0, this.SelectionStart) + (string)dataObj.GetData(DataFormats.Text) + this.Text.Substring(this.SelectionStart + this.SelectionLength)))
					{
						this.pasteMenuItem.Enabled = true;
					}
					else
					{
						this.pasteMenuItem.Enabled = false;
					}
				}
			}
			else
			{
				this.pasteMenuItem.Enabled = false;
			}
		}

		protected override void OnTextChanged(EventArgs e) 
		{
			base.OnTextChanged (e);
			// Every text change is reported as a value change, even when the parsed value is
			// unchanged.
			OnValueChanged(new EventArgs());
		}

		protected void OnValueChanged(EventArgs e) 
		{
			if (this.ValueChanged != null) 
			{
				this.ValueChanged(this, e);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) 
		{
			base.OnMouseUp (e);
		}

		protected override void OnMouseDown(MouseEventArgs e) 
		{
			base.OnMouseDown (e);
		}


		private void undoMenuItem_Click(object sender, EventArgs e) 
		{
			this.Undo();
		}

		private void cutMenuItem_Click(object sender, EventArgs e) 
		{
			this.Cut();
		}

		private void copyMenuItem_Click(object sender, EventArgs e) 
		{
			this.Copy();
		}

		private void pasteMenuItem_Click(object sender, EventArgs e) 
		{
			this.Paste();
		}

		private void selectAllMenuItem_Click(object sender, EventArgs e) 
		{
			this.SelectAll();
		}

		private void deleteMenuItem_Click(object sender, EventArgs e) 
		{
			// Removes the selected range by writing base.Text directly, so the result is not
			// validated until the control is left.
			base.Text = GetUnselectedText();
		}

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			this.EnableDisableMenuItems();
		}
	}
}
