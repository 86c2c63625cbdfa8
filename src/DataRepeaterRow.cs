/*
 * Shows one list item as a row of input controls, with a 35-pixel header strip at its left edge
 * that carries a status icon. Controls are tied to item properties through the MappingName
 * extender. Mapping a control hooks its change event, and the first change puts the row into
 * editing. Commit writes control values back through the parent repeater's CurrencyManager, Abort
 * reloads them, and Delete removes the item and shifts later rows up. The row's TabIndex doubles
 * as its list index, and a row flagged new stands for an item not yet in the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Exposes MappingName as an extender property on the controls that CanExtend accepts, so the
	/// designer shows it on those controls and stores values through GetMappingName and
	/// SetMappingName.
	/// </summary>
	[ProvideProperty("MappingName", typeof(Control))]
	public class DataRepeaterRow : System.Windows.Forms.UserControl , IExtenderProvider
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// True for a blank row whose item does not exist in the list yet; Commit adds the item,
		/// and Delete and Abort treat such rows specially.
		/// </summary>
		internal bool isNew = false;
		private ThemedButton deleteButton;
		private bool isEditing = false;
		private bool isError = false;
		private bool isMouseOver = false;
		private bool isMouseDown = false;
		private bool autoSize = false;
		/// <summary>
		/// While true, value changes caused by loading data into controls do not start an edit.
		/// </summary>
		private bool cancelEditHandler = false;
		/// <summary>
		/// Maps each bound control to the name of the item property it shows; only controls with a
		/// non-empty name are kept.
		/// </summary>
		Hashtable mappingNames = new Hashtable();
		object dataItem = null;
		/// <summary>
		/// Theme handle for header drawing, opened lazily on first paint and closed in Dispose;
		/// zero means classic 3D drawing is used.
		/// </summary>
		IntPtr hTheme = IntPtr.Zero;

		public DataRepeaterRow()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		[Browsable(false)]
		public object DataItem
		{
			get
			{
				return dataItem;
			}
			set
			{
				dataItem = value;
			}
		}

		[Category("Behavior")]
		[DefaultValue(false)]
		[Description("Indicates whether the control is automatically resized to fill the DataRepeater.")]
		public bool AutoSize
		{
			get
			{
				return autoSize;
			}
			set
			{
				autoSize = value;
			}	
		}

		[Category("Data")]
		[DefaultValue(null)]
		[Description("Determines the data field mapping name for the control.")]
		public string GetMappingName(Control control)
		{
			// Returns null when the control has no mapping.
			object name = mappingNames[control];

			if (name != null)
			{
				return (string)name;
			}

			return null;
		}

		public void SetMappingName
			(Control control, string mappingName)
		{
			// Any old entry is removed first. A non-empty name stores a new entry and hooks the
			// change event only if no entry existed, so remapping from one name to another keeps a
			// single subscription. A null or empty name drops the mapping and unhooks the event.
			bool mappingExists = mappingNames.ContainsKey(control);
			if(mappingExists)
				mappingNames.Remove(control);
			if (mappingName != null 
				&& mappingName.Length > 0)
			{
				mappingNames.Add(control, mappingName);
				if(!mappingExists)
					AddEventHandlers(control);
			}
			else
			{
				if(mappingExists)
					RemoveEventHandlers(control);
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Releases the theme handle opened in OnPaint.
				if( hTheme != IntPtr.Zero )
				{
					HandleRef hThemeHandleRef = new HandleRef( this, hTheme );
					NativeMethods.CloseThemeData( hThemeHandleRef );
				}

				if( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataRepeaterRow));
			this.deleteButton = new ThemedButton();
			this.SuspendLayout();
			// 
			// deleteButton
			// 
			this.deleteButton.Anchor = AnchorStyles.Left | AnchorStyles.Bottom;
			this.deleteButton.Image = (Bitmap)resources.GetObject("deleteButton.Image");
			this.deleteButton.Location = new Point(5, 24);
			this.deleteButton.Name = "deleteButton";
			this.deleteButton.Size = new Size(24, 23);
			this.deleteButton.TabIndex = 0;
			this.deleteButton.Click += new EventHandler(this.deleteButton_Click);
			// 
			// DataRepeaterRow
			// 
			this.BackColor = SystemColors.Control;
			this.Controls.Add(deleteButton);
			this.Name = "DataRepeaterRow";
			this.Size = new Size(488, 96);
			this.ResumeLayout(false);
		}
		#endregion

		internal void DataBind()
		{
			// Binding needs an item and a DataRepeater parent; otherwise nothing happens.
			if (dataItem != null 
				&& this.Parent != null
				&& this.Parent is DataRepeater)
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;
				CurrencyManager dataManager = (CurrencyManager)dataRepeater.BindingContext[dataRepeater.DataSource, dataRepeater.DataMember];
				
				// Filling controls raises their change events; this flag keeps those events from
				// marking the row as edited.
				cancelEditHandler = true;

				// Only direct children of the row are filled, so a mapped control inside a nested
				// container is not loaded here.
				foreach (Control control in this.Controls)
				{
					string mappingName = (string)mappingNames[control];
					if (mappingName != null
						&& mappingName.Length > 0)
					{
						object dataValue = DataBindingHelpers.GetItemProperty(dataItem, mappingName, dataManager);

						SetControlValue(control, dataValue);
					}
				}

				cancelEditHandler = false;
			}
		}

		/// <summary>
		/// Marks the row as editing on the first change and lets the repeater refresh its status
		/// icons; later changes do nothing until a commit or abort clears the flag.
		/// </summary>
		protected virtual void Edit()
		{
			if (!isEditing)
			{
				isEditing = true;

				if (this.Parent != null 
					&& this.Parent is DataRepeater)
				{
					DataRepeater dataRepeater = (DataRepeater)this.Parent;
					dataRepeater.InvalidateEditStatus();
				}
			}
		}

		protected virtual void Commit()
		{
			if (isEditing
				&& this.Parent != null 
				&& this.Parent is DataRepeater)
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;
				CurrencyManager dataManager = (CurrencyManager)dataRepeater.BindingContext[dataRepeater.DataSource, dataRepeater.DataMember];
				// A new row has no item yet, so one is added to the list and the last list entry
				// becomes this row's item before the values are written. After a refused commit
				// the row already has that item, and the corrected values are written into it.
				if (isNew && !isError)
				{
					dataManager.AddNew();
					dataItem = dataManager.List[dataManager.List.Count - 1];
				}

				foreach (Control control in mappingNames.Keys)
				{
					if (mappingNames.ContainsKey(control))
					{
						object controlValue = GetControlValue(control);

						DataBindingHelpers.SetItemProperty(dataItem,
							(string)mappingNames[control], controlValue, dataManager);
					}
				}

				// EndCurrentEdit may reject the values. In that case the error is shown, the row
				// keeps its edit state and sets its error flag, and focus returns to the row so
				// the user can correct it; a later commit that succeeds clears the flag.
				try
				{
					dataManager.EndCurrentEdit();
					isEditing = false;
					isNew = false;
					isError = false;
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message, "Commit Edit", MessageBoxButtons.OK,
						MessageBoxIcon.Error);

					isError = true;
					this.Focus();
				}

				dataRepeater.InvalidateEditStatus();
			}
		}

		private void SetControlValue(Control control, object dataValue)
		{
			// Each control kind takes the value that matches it. A CheckBox, RadioButton,
			// DateTimePicker or MonthCalendar given a value of the wrong type is left unchanged.
			// Any other control shows the value's text, so an int 42 mapped to a TextBox shows
			// "42".
			if (control is CheckBox)
			{
				CheckBox checkBox = (CheckBox)control;
				if (dataValue is Boolean)
				{
					checkBox.Checked = (Boolean)dataValue;
					return;
				}
			}
			else if (control is RadioButton)
			{
				RadioButton radioButton = (RadioButton)control;
				if (dataValue is Boolean)
				{
					radioButton.Checked = (Boolean)dataValue;
					return;
				}
			}
			else if (control is ListControl)
			{
				ListControl listControl = (ListControl)control;
				listControl.SelectedValue = dataValue;
				return;
			}
			else if (control is DateTimePicker)
			{
				DateTimePicker dateTimePicker = (DateTimePicker)control;
				if (dataValue is DateTime)
				{
					dateTimePicker.Value = (DateTime)dataValue;
					return;
				}
			}
			else if (control is MonthCalendar)
			{
				MonthCalendar monthCalendar = (MonthCalendar)control;
				if (dataValue is DateTime)
				{
					// Start and end are set to the same date, selecting a single day.
					monthCalendar.SelectionStart = (DateTime)dataValue;
					monthCalendar.SelectionEnd = (DateTime)dataValue;
					return;
				}		
			}
			else
			{
				// A null value shows as empty text.
				control.Text = Convert.ToString(dataValue);
			}
		}

		private object GetControlValue(Control control)
		{
			// Mirrors SetControlValue: kinds with a typed value return it boxed, and every other
			// control returns its Text as a string.
			if (control is CheckBox)
			{
				CheckBox checkBox = (CheckBox)control;
				return checkBox.Checked;
			}
			else if (control is RadioButton)
			{
				RadioButton radioButton = (RadioButton)control;
				return radioButton.Checked;
			}
			else if (control is ListControl)
			{
				ListControl listControl = (ListControl)control;
				return listControl.SelectedValue;
			}
			else if (control is DateTimePicker)
			{
				DateTimePicker dateTimePicker = (DateTimePicker)control;
				return dateTimePicker.Value;	
			}
			else if (control is MonthCalendar)
			{
				MonthCalendar monthCalendar = (MonthCalendar)control;
				// Only the start of the selection is read back, matching the single-day selection
				// written by SetControlValue.
				return monthCalendar.SelectionStart;
			}

			return control.Text;
		}

		protected virtual void Abort()
		{
			if (isEditing
				&& this.Parent != null 
				&& this.Parent is DataRepeater)
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;
				isEditing = false;

				cancelEditHandler = true;

				// A new row has no list item to restore from, so aborting it removes the row
				// instead. The trailing new row stays, and takes edits again.
				if (isNew)
				{
					cancelEditHandler = false;
					Delete();
					return;
				}


				CurrencyManager dataManager = (CurrencyManager)dataRepeater.BindingContext[dataRepeater.DataSource, dataRepeater.DataMember];

				// Otherwise the mapped controls are reloaded from the unchanged item, with the
				// flag set so this reload does not start a new edit.
				foreach (Control control in mappingNames.Keys)
				{
					if (mappingNames.ContainsKey(control))
					{
						object dataValue = DataBindingHelpers.GetItemProperty(dataItem, (string)mappingNames[control], dataManager);

						SetControlValue(control, dataValue);
					}
				}

				cancelEditHandler = false;
				dataRepeater.InvalidateEditStatus();
			}
		}

		protected virtual void Delete()
		{
			// The trailing new row, which sits just before the repeater's last control, is never
			// deleted. Any other new row is only removed from view, because its item was never
			// added to the list.
			if (this.Parent != null 
				&& this.Parent is DataRepeater
				&& !(isNew && this.TabIndex == this.Parent.Controls.Count - 2))
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;
				// The repeater's cancelItemChanged flag stays set while the list and controls
				// change, and is cleared before layout resumes.
				dataRepeater.cancelItemChanged = true;

				CurrencyManager dataManager = (CurrencyManager)dataRepeater.BindingContext[dataRepeater.DataSource, dataRepeater.DataMember];
				if (!isNew)
				{
					// The row's TabIndex is its position in the list.
					dataManager.List.RemoveAt(this.TabIndex);
				}

				dataRepeater.Controls.Remove(this);
				dataRepeater.SuspendLayout();
				// Every control after the removed row moves up by the row's height and gets a
				// TabIndex one lower. For example, deleting a 96-pixel row at index 2 moves the
				// row at index 3 up 96 pixels to index 2.
				foreach (Control control in dataRepeater.Controls)
				{
					if (control.TabIndex > this.TabIndex)
					{
						control.Location = new Point(control.Location.X, control.Location.Y - this.Height);
						control.TabIndex--;
						if (control is DataRepeaterRow)
						{
							DataRepeaterRow dataRepeaterRow = (DataRepeaterRow)control;
							if (dataRepeaterRow.DataItem != null)
							{
								// The item's stored position is updated by reflection: a writable
								// Index property is used first, then a field named index, _index
								// or m_index; items with none of these are left as they are.
								PropertyInfo info = dataRepeaterRow.DataItem.GetType().GetProperty("Index", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
								if (info != null && info.CanWrite)
								{
									info.SetValue(dataRepeaterRow.DataItem, control.TabIndex, null);
								} else {
									FieldInfo fi = dataRepeaterRow.DataItem.GetType().GetField("index", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
									if (fi != null) {
										fi.SetValue(dataRepeaterRow.DataItem, control.TabIndex);
									} else {
										fi = dataRepeaterRow.DataItem.GetType().GetField("_index", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

										if (fi != null) {
											fi.SetValue(dataRepeaterRow.DataItem, control.TabIndex);
										} else {
											fi = dataRepeaterRow.DataItem.GetType().GetField("m_index", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
											if (fi != null) {
												fi.SetValue(dataRepeaterRow.DataItem, control.TabIndex);
											}
										}
									}
								}
							}
						}
					}
				}

				// Focus moves to the control that now holds the deleted row's index, usually the
				// next row, when one exists.
				if (dataRepeater.Controls.Count > this.TabIndex)
				{

					dataRepeater.Controls[this.TabIndex].Focus();
				}

				dataRepeater.cancelItemChanged = false;
				dataRepeater.ResumeLayout(true);
				dataRepeater.InvalidateEditStatus();
			}
		}
		
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// Binding resets the selection of the row's list controls, so the item's values are
			// loaded again afterwards.
			base.OnBindingContextChanged(e);
			DataBind();
		}

		protected override void OnResize(EventArgs e)
		{
			// The whole row is repainted on resize because the header and body borders are drawn
			// from the current size.
			this.Invalidate();
			base.OnResize (e);
		}

		protected override void OnEnter(EventArgs e)
		{
			// Mono raises Enter before the focus arrives, so there the row looks again once it has.
			if (!this.ContainsFocus && this.IsHandleCreated)
				this.BeginInvoke(new MethodInvoker(this.MakeItemCurrent));
			else
				this.MakeItemCurrent();

			base.OnEnter (e);
		}

		/// <summary>
		/// Makes this row's item the current one while the focus is inside the row.
		/// </summary>
		private void MakeItemCurrent()
		{
			if (this.Parent != null 
				&& this.Parent is DataRepeater
				&& this.ContainsFocus)
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;

				CurrencyManager dataManager = (CurrencyManager)dataRepeater.BindingContext[dataRepeater.DataSource, dataRepeater.DataMember];
				if (dataManager.Count > 0)
				{
					// Focusing a row makes its item the current one; this step is skipped when the
					// list is empty.
					dataManager.Position = this.TabIndex;
				}
				dataRepeater.InvalidateEditStatus();
			}
		}

		protected override void OnLeave(EventArgs e)
		{
			// Leaving the row commits pending edits, so moving to another row saves the current
			// one.
			if (isEditing)
			{
				Commit();
			}

			if (this.Parent != null 
				&& this.Parent is DataRepeater)
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;
				dataRepeater.InvalidateEditStatus();
			}

			base.OnLeave (e);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// The left 35 pixels form the header; hover state changes repaint only that strip.
			if (0 <= e.X && e.X <= 35 && 0 <= e.Y && e.Y <= this.Height)
			{
				if (!isMouseOver)
				{
					isMouseOver = true;
					Invalidate(new Rectangle(0, 0, 35, this.Height));
				}
			} 
			else if (isMouseOver)
			{
				isMouseOver = false;
				Invalidate(new Rectangle(0, 0, 35, this.Height));
			}

			base.OnMouseMove (e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (0 <= e.X && e.X <= 35 && 0 <= e.Y && e.Y <= this.Height)
			{
				isMouseDown = true;
				Invalidate(new Rectangle(0, 0, 35, this.Height));
			}

			base.OnMouseDown (e);
		}

		protected override void OnClick(EventArgs e)
		{
			// A click on the row surface gives focus to the delete button, so focus enters the row
			// and OnEnter selects its item.
			deleteButton.Focus();

			base.OnClick (e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			if (isMouseDown)
			{
				isMouseDown = false;
				Invalidate(new Rectangle(0, 0, 35, this.Height));
			}

			base.OnMouseUp (e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			if (isMouseOver)
			{
				isMouseOver = false;
				isMouseDown = false;
				Invalidate(new Rectangle(0, 0, 35, this.Height));
			}

			base.OnMouseLeave (e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The theme handle is opened once, on the first paint when visual styles are active,
			// and reused until Dispose.
			if( ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed() && hTheme == IntPtr.Zero )
			{
				HandleRef hwnd = new HandleRef( this, base.Handle );
				hTheme = NativeMethods.OpenThemeData( hwnd, "Header");
			}

			if( hTheme == IntPtr.Zero )
			{
				ControlPaint.DrawBorder3D(e.Graphics, 0, 0, 35, this.Height, Border3DStyle.RaisedInner);
				ControlPaint.DrawBorder3D(e.Graphics, 35, 0, this.Width - 35, this.Height, Border3DStyle.RaisedInner);
			}
			else
			{
				IntPtr hdcTarget = e.Graphics.GetHdc();

				RECT outer = new RECT(0, 0, 35, this.ClientRectangle.Height);
				RECT inner = new RECT(35, 0, this.ClientRectangle.Width, this.ClientRectangle.Height);

				int itemState;

				
				// The header state rises from 1 to 3 as the pointer hovers and then presses.
				if(this.isMouseDown && this.isMouseOver)
					itemState = 3;
				else if(this.isMouseOver)
					itemState = 2;
				else 
					itemState = 1;

				HandleRef hThemeHandleRef = new HandleRef( this, hTheme );
				HandleRef hdcTargetHandleRef = new HandleRef( e.Graphics, hdcTarget );
				NativeMethods.DrawThemeBackground( hThemeHandleRef,
					hdcTargetHandleRef,
					1,
					itemState,
					ref outer,
					ref outer);

				NativeMethods.DrawThemeBackground( hThemeHandleRef,
					hdcTargetHandleRef,
					2,
					1,
					ref inner,
					ref inner);

				e.Graphics.ReleaseHdc(hdcTarget);
			}

			if (!DesignMode)
			{
				// Icon priority is error, then editing, then the current-row arrow, then the
				// new-row star; no icon is drawn in design mode.
				Bitmap rowImage = null;

				if (isError)
				{
					rowImage = ResourceCache.DataGridRowError;
				}
				else if (isEditing)
				{
					rowImage = ResourceCache.DataGridRowPencil;
				}
				else
				{
					if (this.ParentForm != null 
						&& this.ParentForm.ActiveControl == this)
					{
						rowImage = ResourceCache.DataGridRowRight;
					}
					else if (this.Parent != null
						&& this.Parent is DataRepeater)
					{
						DataRepeater dataRepeater = (DataRepeater)this.Parent;
						if (dataRepeater.DataSource != null)
						{
							CurrencyManager dataManager = (CurrencyManager)dataRepeater.BindingContext[dataRepeater.DataSource, dataRepeater.DataMember];

							// The arrow also marks the current item while focus is on a control
							// outside the repeater, so the current row stays visible.
							if (this.TabIndex == dataManager.Position 
								&& this.ParentForm != null
								&& this.ParentForm.ActiveControl != null
								&& this.ParentForm.ActiveControl.Parent != this.Parent)
							{
								rowImage = ResourceCache.DataGridRowRight;
							}
						}
					}

					if (rowImage == null && isNew)
					{
						rowImage = ResourceCache.DataGridRowStar;
					}
				}

				if (rowImage != null)
				{
					// The icon is drawn inside the header strip.
					rowImage.MakeTransparent();
					e.Graphics.DrawImageUnscaled(rowImage, 4, 3);
				}
			}

			base.OnPaint (e);
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			// Escape aborts the edit. Delete removes the row only when the row is not being edited
			// and the focused control does not take typed text. This way the key still deletes
			// characters in text boxes, up-down controls, date pickers and editable combo boxes.
			if (keyData == Keys.Escape)
			{
				Abort();
			}
			else if (keyData == Keys.Delete && !isEditing
				&& !(this.ActiveControl is TextBoxBase)
				&& !(this.ActiveControl is NumericUpDown)
				&& !(this.ActiveControl is DateTimePicker)
				&& !(this.ActiveControl is DomainUpDown)
				&& (!(this.ActiveControl is ComboBox) || ((ComboBox)this.ActiveControl).DropDownStyle == ComboBoxStyle.DropDownList))
			{
				Delete();
			}

			return base.ProcessDialogKey(keyData);
		}

		private void AddEventHandlers(Control control)
		{
			if (control != null)
			{
				// Each control kind hooks the one event that signals a value change, and all of
				// them route to HandleValueChanged; MonthCalendar hooks both of its date events.
				if (control is CheckBox)
				{
					CheckBox checkBox = (CheckBox)control;
					checkBox.CheckStateChanged += new EventHandler(checkBox_CheckStateChanged);
					return;
				}
				else if (control is RadioButton)
				{
					RadioButton radioButton = (RadioButton)control;
					radioButton.CheckedChanged += new EventHandler(radioButton_CheckedChanged);
					return;
				}
				else if (control is ListControl)
				{
					ListControl listControl = (ListControl)control;
					listControl.SelectedValueChanged += new EventHandler(listControl_SelectedValueChanged);
					return;
				}
				else if (control is DateTimePicker)
				{
					DateTimePicker dateTimePicker = (DateTimePicker)control;
					dateTimePicker.ValueChanged += new EventHandler(dateTimePicker_ValueChanged);
					return;
				}
				else if (control is MonthCalendar)
				{
					MonthCalendar monthCalendar = (MonthCalendar)control;
					monthCalendar.DateSelected += new DateRangeEventHandler(monthCalendar_DateSelected);
					monthCalendar.DateChanged += new DateRangeEventHandler(monthCalendar_DateChanged);
					return;
				} 
				else
				{
					control.TextChanged += new EventHandler(control_TextChanged);
				}
			}
		}

		private void RemoveEventHandlers(Control control)
		{
			if (control != null)
			{
				// Removal mirrors AddEventHandlers; a new delegate for the same method on this row
				// compares equal, so it unhooks the earlier subscription.
				if (control is CheckBox)
				{
					CheckBox checkBox = (CheckBox)control;
					checkBox.CheckStateChanged -= new EventHandler(checkBox_CheckStateChanged);
					return;
				}
				else if (control is RadioButton)
				{
					RadioButton radioButton = (RadioButton)control;
					radioButton.CheckedChanged -= new EventHandler(radioButton_CheckedChanged);
					return;
				}
				else if (control is ListControl)
				{
					ListControl listControl = (ListControl)control;
					listControl.SelectedValueChanged -= new EventHandler(listControl_SelectedValueChanged);
					return;
				}
				else if (control is DateTimePicker)
				{
					DateTimePicker dateTimePicker = (DateTimePicker)control;
					dateTimePicker.ValueChanged -= new EventHandler(dateTimePicker_ValueChanged);
					return;
				}
				else if (control is MonthCalendar)
				{
					MonthCalendar monthCalendar = (MonthCalendar)control;
					monthCalendar.DateSelected -= new DateRangeEventHandler(monthCalendar_DateSelected);
					monthCalendar.DateChanged -= new DateRangeEventHandler(monthCalendar_DateChanged);
					return;
				} 
				else
				{
					control.TextChanged -= new EventHandler(control_TextChanged);
				}
			}
		}


		#region Event Handling
		private void HandleValueChanged(Control sender)
		{
			bool startsEdit = !isEditing;
			if(!cancelEditHandler)
				Edit();

			// While this row is still new, the change that starts its edit appends another new row
			// below it. The repeater's last control is detached and re-added after the new row, so
			// it stays last at TabIndex two past this row. For a row at Y 192 with height 96, the
			// new row lands at 288 and the last control at 384.
			if (isNew && startsEdit && isEditing)
			{
				DataRepeater dataRepeater = (DataRepeater)this.Parent;

				dataRepeater.SuspendLayout();

				Control newCtl = dataRepeater.Controls[dataRepeater.Controls.Count - 1];
				dataRepeater.Controls.Remove(newCtl);

				// TemplateRow must name a DataRepeaterRow type with a public parameterless
				// constructor for this call to succeed.
				DataRepeaterRow newRowCtl = (DataRepeaterRow)(Activator.CreateInstance(dataRepeater.TemplateRow));
				newRowCtl.isNew = true;
				
				newRowCtl.TabIndex = this.TabIndex + 1;
				newRowCtl.Location = new Point(0, this.Location.Y + this.Height);
				// An auto-sized row fills the repeater's width minus 21 pixels when the repeater
				// has a 3D border, and minus 19 otherwise.
				if (newRowCtl.AutoSize)
				{
					if (dataRepeater.BorderStyle == BorderStyle.Fixed3D)
					{
						newRowCtl.Width = dataRepeater.Width - 21;
					}
					else
					{
						newRowCtl.Width = dataRepeater.Width - 19;
					}
				}
				dataRepeater.Controls.Add(newRowCtl);

				newCtl.Location = new Point(0, newRowCtl.Location.Y + this.Height);
				newCtl.Size = new Size(this.Width - 21, 15);
				newCtl.TabIndex = this.TabIndex + 2;
				dataRepeater.Controls.Add(newCtl);

				dataRepeater.ResumeLayout(true);
				dataRepeater.ScrollControlIntoView(newCtl);
			}
		}

		private void deleteButton_Click(object sender, System.EventArgs e)
		{
			Delete();
		}

		private void checkBox_CheckStateChanged(object sender, System.EventArgs e)
		{
			HandleValueChanged((Control)sender);
		}
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			HandleValueChanged((Control)sender);
		}
		private void listControl_SelectedValueChanged(object sender, System.EventArgs e)
		{
			// A list control also changes its selection when it is bound; only a change made in
			// the focused control is an edit.
			if (((Control)sender).Focused)
				HandleValueChanged((Control)sender);
		}
		private void dateTimePicker_ValueChanged(object sender, System.EventArgs e)
		{
			HandleValueChanged((Control)sender);
		}
		private void monthCalendar_DateChanged(object sender, DateRangeEventArgs e)
		{
			HandleValueChanged((Control)sender);
		}
		private void monthCalendar_DateSelected(object sender, DateRangeEventArgs e)
		{
			HandleValueChanged((Control)sender);
		}
		private void control_TextChanged(object sender, System.EventArgs e)
		{
			HandleValueChanged((Control)sender);
		}
		#endregion


		#region IExtenderProvider Members

		/// <summary>
		/// Only these control kinds receive the MappingName property.
		/// </summary>
		public bool CanExtend(object extendee)
		{
			return extendee is Label 
				|| extendee is TextBox
				|| extendee is Button
				|| extendee is CheckBox
				|| extendee is ListControl
				|| extendee is RadioButton
				|| extendee is PictureBox
				|| extendee is DateTimePicker
				|| extendee is MonthCalendar;
		}

		#endregion
	}
}
