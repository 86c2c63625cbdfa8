/*
 * Makes an unchecked checkbox mean "no value". While unchecked, DBValue reads DBNull and the
 * control shows a Custom format of a single space, so the field looks empty. The real Format and
 * CustomFormat are kept in private fields and restored when the box is checked again. State
 * changes through the Checked property and those seen around each window message both go through
 * OnCheckedChanged, which swaps the formats and raises this class's own CheckedChanged event.
 */
using System;
using System.Drawing ;

using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI {
	[
		DefaultEvent("ValueChanged"),
		DefaultProperty("Value"),
		ToolboxBitmap(typeof(DateTimePicker))
    ]
	public class ExtendedDateTimePicker : DateTimePicker {
		private System.ComponentModel.Container components = null;

		public ExtendedDateTimePicker(): base() {
			InitializeComponent();

			// Seeds the stored formats from the base control, so the first uncheck-then-check
			// cycle restores the same look.
			this.format = base.Format;
			this.customFormat = base.CustomFormat;
		}

		[Browsable(false), Bindable(true)]
		public object DBValue {
			get {
   				if (this.Checked)
   					return this.Value;
   				else
   					return DBNull.Value;
			}
			set {
   				// Writes base.Checked rather than the Checked property, so this setter does not
   				// call ResetFocus, and calls OnCheckedChanged only when the field does not follow
   				// the new state yet. A value that is not DBNull must be a DateTime for the cast.
   				bool previous = base.Checked;
   				if (Convert.IsDBNull(value)) {
   					base.Checked = false;
   					}
   				else {
   					base.Checked = true;
   					base.Value = (DateTime) value;
   					}
   				// Where Checked changes without the window message that WndProc watches, as in
   				// Mono's Windows Forms, the field is made to follow the new state here.
   				if (base.Checked != previous && base.Checked == (base.Format == DateTimePickerFormat.Custom && base.CustomFormat == " "))
   					OnCheckedChanged(EventArgs.Empty);
			}
		}
	bool userHasSetValue = false;
		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
		}
		#endregion
		
		private bool ShouldSerializeDBValue() {
			return false;
		}

		[
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(DateTimePickerFormat.Long),
		Category("Appearance"),
		Description("Determines whether dates and times are displayed using standard or custom formatting.")
		]
		public new DateTimePickerFormat Format {
   			get { return format; }
   			set {
      				// While unchecked, the base keeps the blank format, so the new value is only
      				// stored and is applied on the next check.
      				if (this.Checked)
         				base.Format = value;
      				this.format = value;
   			}
		}
		
		DateTimePickerFormat format;

		[
		Category("Behavior"),
		Description("The custom format string used to format the date and/or time displayed in the control."),
		DefaultValue((string)null)
		]
public new String CustomFormat {
   			get { return customFormat; }
   			set {
      				if (this.Checked)
         				base.CustomFormat = value;
      				this.customFormat = value;
   			}
		}
		String customFormat;

		public new event EventHandler CheckedChanged;
		[Description("When ShowCheckBox is true, determines if the check box is checked, indicating that the user has selected a value."), DefaultValue(true), RefreshProperties(RefreshProperties.Repaint), Category("Behavior"), Bindable(true)]
public new bool Checked {
			get  {return base.Checked;}
   			set {
      				base.Checked = value;
      				OnCheckedChanged(EventArgs.Empty);
				
      				this.ResetFocus();
   			}
		}
		
		
		
		
		[Description("The date/time value assigned to the control."), Category("Behavior"), RefreshProperties(RefreshProperties.Repaint)]
		public new DateTime Value {
			get {
				return base.Value;
			}
			set {
				base.Value = value;
				// Sets the flag that lets the designer persist Value. ResetValue clears the flag
				// again after going through this setter.
				userHasSetValue = true;
			}
		}

		private bool ShouldSerializeValue() {
			return userHasSetValue;
		}

		private void ResetValue() {
			this.Value = DateTime.Now;
			userHasSetValue = false;
		}
		
		protected virtual void OnCheckedChanged(EventArgs e) {
   			if (this.Checked) {
      				base.Format = this.format;
      				base.CustomFormat = this.customFormat;
   			}
   			else if (base.Format != DateTimePickerFormat.Custom ||
         				base.CustomFormat != " ") {
      				this.format = base.Format;
      				this.customFormat = base.CustomFormat;
      				base.Format = DateTimePickerFormat.Custom;
      				base.CustomFormat = " ";
   			}
			
   			if (CheckedChanged != null)
      				CheckedChanged(this,e);
		}
		
		/// <summary>
		/// The parent that OnParentChanged hooked last; a move to another parent unhooks it.
		/// </summary>
		Control paintParent = null;
		
		protected override void OnParentChanged(EventArgs e) {
   			base.OnParentChanged(e);
			
			if (this.paintParent != null)
      				this.paintParent.Paint -= new PaintEventHandler(this.Parent_Paint);
			this.paintParent = this.Parent;
			if (this.Parent != null)
      				this.Parent.Paint += new PaintEventHandler(this.Parent_Paint) ;
		}
		
		protected override void WndProc(ref Message m) {
			// Compares the state before and after each message, which catches checkbox clicks that
			// never pass through the Checked setter.
			bool prevstate = base.Checked;
   			base.WndProc(ref m);
   			if (base.Checked != prevstate)
      				OnCheckedChanged(EventArgs.Empty);
		}
		
		private void ResetFocus() {
			// Focuses the picker, then gives focus back to the nearest ContainerControl's
			// previously active control.
			if (!this.Focused) {
      				Control parentControl = this.Parent;
				
      				while (parentControl != null &&
         				!(parentControl is ContainerControl))
         				parentControl = parentControl.Parent;

				if (parentControl is ContainerControl) {
         				ContainerControl c = (ContainerControl) parentControl;
         				Control controlWithFocus = c.ActiveControl;
         				this.Focus();
         				if (controlWithFocus != null)
            					controlWithFocus.Focus();
      				}
   			}
		}
		
		private void Parent_Paint(object sender, PaintEventArgs e) {
   			this.ResetFocus();
   			// Removing the handler makes this run only once. A new delegate over the same method
   			// and target removes the one added in OnParentChanged.
   			this.Parent.Paint -= new PaintEventHandler(this.Parent_Paint);
		}
	}
}
