/*
 * Builds a scrolling column of row controls, one per item in the list that BindingContext resolves
 * from DataSource and DataMember. TemplateRow names the DataRepeaterRow type to create. DataBind
 * clears and frees all children, creates and binds a row per item, adds an unbound row when the
 * list is writable, and ends with a small spacer. At run time, setting DataSource or DataMember, or
 * a MetaDataChanged from the CurrencyManager, rebuilds everything, while ItemChanged rebinds only
 * the changed item's row and PositionChanged repaints a small area of each row. In design
 * mode no binding happens, and TemplateRow shows a single preview row instead.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace LanteRia.Components.WindowsUI
{
	[Designer(typeof(DataRepeaterDesigner))]
	[ToolboxBitmap(typeof(DataRepeater), "DataRepeater.bmp")]
	public class DataRepeater:Panel
	{
		private object dataSource; // The data source. 
		private string dataMember; // The clue into the data source.
		/// <summary>
		/// The CurrencyManager whose events DataBind subscribed to last; the next DataBind
		/// unsubscribes from it first.
		/// </summary>
		private CurrencyManager currencyManager;

		protected override CreateParams CreateParams
		{
			get
			{
				// When the application is themed on a compatible system, the native window is
				// created with the EDIT class instead of the panel's default class; the
				// constructor pairs this with a single-line border.
				if (ThemeHelpers.IsCompatibleOS() 
					&& ThemeHelpers.IsApplicationThemed())
				{
					CreateParams createParams = base.CreateParams;
					createParams.ClassName = "EDIT";
					return createParams;
				}
				else
				{
					return base.CreateParams;
				}
			}
		}

		private Type templateRow;

		[DefaultValue(null)]
		[Browsable(false)]
		public Type TemplateRow
		{
			get
			{
				return this.templateRow;
			}
			// Outside design mode only the type is stored; rows appear at the next DataBind,
			// triggered by a DataSource, DataMember or metadata change. The value must be a
			// DataRepeaterRow type or the cast below throws InvalidCastException.
			set
			{
				this.templateRow = value;

				if(value != null)
				{
					if(base.DesignMode)
					{
						// In the designer the panel holds just one preview instance, which
						// replaces any earlier one.
						if(this.Controls.Count > 0)
							this.Controls.Clear();

						DataRepeaterRow drt = 
							(DataRepeaterRow)Activator.CreateInstance(value);

						if(drt.AutoSize)
						{
							drt.Width = this.Width - 21;
						}

						this.Controls.Add(drt);

						if (this.dataSource != null && !this.DesignMode)
							this.DataBind();
					}
				}
			}
		}

		[Category("Appearance")]
		[Description("The background color used to display text and graphics in the control.")]
		public new System.Drawing.Color BackColor
		{
			get
			{
				return base.BackColor;
			}
			set
			{
				base.BackColor = value;
			}
		}

		[Category("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[Description("Indicates the data source for the DataRepeater.")]
		[DefaultValue(null)]
		[TypeConverterAttribute("System.Windows.Forms.Design.DataSourceConverter")]
		public object DataSource
		{
			get
			{	// Return local cached data value, if any.
				return dataSource;
			}
			set
			{
				//Compliance with complex binding:
				//CurrencyManager contructor will fail if source is not list or listsource,
				//but we can assign value right away, it will be ignored
				if (value != null && (!(value is IList) && !(value is IListSource)))
				{   //Subsequent call to BindingContext[] will fail anyway, so throw right away
					throw new ApplicationException("Complex DataBinding accepts as a data source either an IList or an IListSource.");
				}

				if(dataSource != value)
				{
					this.dataSource = value;
					if (!base.DesignMode)
					{
						// Clearing the source resets a non-null DataMember to empty and raises
						// DataSourceChanged without rebinding.
						if (value == null)
						{
							if (this.dataMember != null)
							{
								this.dataMember = String.Empty;
							}
							this.OnDataSourceChanged(EventArgs.Empty);
							return;
						}
						this.DataBind();
					}
				}
			}
		}

		[Category("Data")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor", typeof(UITypeEditor))]
		[DefaultValue(null)]
		public string DataMember
		{
			get
			{	// Return local cached data member value,if any.
				return dataMember;
			}
			set
			{
				if(dataMember != value)
				{
					this.dataMember = value;
					if (!base.DesignMode)
					{
						// DataBind raises DataSourceChanged itself, so the direct call is needed
						// only when there is no source to bind.
						if (this.dataSource != null)
						{
							this.DataBind();
							return;
						}
						this.OnDataSourceChanged(EventArgs.Empty);
					}
				}
			}
		}
		#region Component Designer generated code
	
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public DataRepeater()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// The border chosen here also decides how much DataBind narrows auto-sized rows: 21
			// pixels for Fixed3D, 19 otherwise.
			if (ThemeHelpers.IsCompatibleOS() 
				&& ThemeHelpers.IsApplicationThemed())
			{
				this.BorderStyle = BorderStyle.FixedSingle;
			}
			else
			{
				this.BorderStyle = BorderStyle.Fixed3D;
			}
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
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// Use standard Windows SystemColors.
			this.AutoScroll = true;
			this.BackColor = SystemColors.AppWorkspace;
		}

		#endregion

		/// <summary>
		/// The designer finds these by naming convention: BackColor is serialized only when it
		/// differs from AppWorkspace, and Reset restores that value.
		/// </summary>
		private bool ShouldSerializeBackColor()
		{
			return this.BackColor != SystemColors.AppWorkspace;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ResetBackColor()
		{
			this.BackColor = SystemColors.AppWorkspace;
		}
		
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(true)]
		public override bool AutoScroll
		{
			get
			{
				return base.AutoScroll;
			}
			// Any assigned value is ignored and scrolling stays on, which the stacked rows and
			// spacer depend on.
			set
			{
				base.AutoScroll = true;
			}
		}

		// Method to perform DataBinding.
		void DataBind()
		{
			// Turn off layout updates for this control until finished.
			this.SuspendLayout();

			// Remove any pre-existing rows, and free them:
			Control[] oldControls = new Control[this.Controls.Count];
			this.Controls.CopyTo(oldControls, 0);
			this.Controls.Clear();
			foreach (Control oldControl in oldControls)
			{
				oldControl.Dispose();
			}

			if (this.currencyManager != null)
			{
				this.currencyManager.PositionChanged -= new System.EventHandler(this.cm_PositionChanged);
				this.currencyManager.ItemChanged -= new System.Windows.Forms.ItemChangedEventHandler(this.cm_ItemChanged);
				this.currencyManager.MetaDataChanged -= new System.EventHandler(this.cm_MetaDataChanged);
				this.currencyManager = null;
			}

			// Running y offset for stacking. With rows 24 pixels high and three items, rows sit at
			// 0, 24 and 48, the blank row at 72 and the spacer at 96.
			int top = 0;
			//  Find the CurrencyManager that connects this Control with
			//  the DataSource and DataMember combination, or create a new one.
			if(templateRow != null)
			{
				int tabidx = 0;
				// BindingContext returns the same CurrencyManager for a given source and member,
				// so other controls bound the same way share this position.
				CurrencyManager cm = (CurrencyManager)
					this.BindingContext[this.dataSource,this.dataMember];

				// Subscribe to the CurrencyManager events.
				this.currencyManager = cm;
				cm.PositionChanged += 
					new System.EventHandler(this.cm_PositionChanged);
				cm.ItemChanged += 
					new System.Windows.Forms.ItemChangedEventHandler(this.cm_ItemChanged);
				cm.MetaDataChanged += 
					new System.EventHandler(this.cm_MetaDataChanged); 

				DataRepeaterRow drt;

				// Rows are added in list order and nothing is added before them, so Controls[i] is
				// the row for list item i; cm_ItemChanged depends on this.
				foreach (object o in cm.List)
				{
					//  Add one DataRepeaterRow for each item in the list.
					drt = (DataRepeaterRow)Activator.CreateInstance(templateRow);

					drt.Location = new Point(0, top);
					drt.TabIndex = tabidx;
					drt.DataItem = o;
         
					if(drt.AutoSize)
					{
						if (this.BorderStyle == BorderStyle.Fixed3D)
						{
							drt.Width = this.Width - 21;
						}
						else
						{
							drt.Width = this.Width - 19;
						}
					}
         
					this.Controls.Add(drt);

					// Binds the row to its data item.
					drt.DataBind();

					// Increment to place the next DataRepeaterRow under the others.
					top += drt.Height;
					tabidx++;
				}

				// Add a blank DataRepeaterRow for adding a new row:
				if (cm.List.IsReadOnly == false)
				{
					DataRepeaterRow drTemplateRow = 
						(DataRepeaterRow)Activator.CreateInstance(
						templateRow);

					// The blank row gets this flag instead of a DataItem and is not data-bound
					// here.
					drTemplateRow.isNew = true;

					drTemplateRow.Location = new Point(0, top);
					if(drTemplateRow.AutoSize)
					{
						if (this.BorderStyle == BorderStyle.Fixed3D)
						{
							drTemplateRow.Width = this.Width - 21;
						}
						else
						{
							drTemplateRow.Width = this.Width - 19;
						}
					}
					drTemplateRow.TabIndex = tabidx;

					this.Controls.Add(drTemplateRow);

					// Increment to place the next DataRepeaterRow under the others.
					top += drTemplateRow.Height;
				}

				// A 5 by 15 panel below the last row extends the auto-scroll area, leaving 15
				// pixels of space after the final row.
				Panel scrollHelpPanel = new Panel();
				scrollHelpPanel.Width = 5;
				scrollHelpPanel.Height = 15;
				scrollHelpPanel.Location = new Point(0, top);
				scrollHelpPanel.TabIndex = tabidx+1;
				this.Controls.Add(scrollHelpPanel);
			}

			this.ResumeLayout(true);
			// Raised even when TemplateRow is null and no rows were built.
			this.OnDataSourceChanged(EventArgs.Empty);
		}

		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			//  Send event notification.
			if(this.DataSourceChanged != null)
			{
				this.DataSourceChanged(this,e);
			}
		}

		public event EventHandler DataSourceChanged;

		internal void InvalidateEditStatus()
		{
			// Repaints only the 16-pixel square at (4, 3) in each row, not whole rows.
			Rectangle invalidateArea = new Rectangle(4, 3, 16, 16);
			foreach (Control c in this.Controls)
			{
				if (c is DataRepeaterRow)
				{ 
					c.Invalidate(invalidateArea);
				}
			}
		}
	
		private void cm_PositionChanged(object sender, System.EventArgs e)
		{
			this.InvalidateEditStatus();
		}

		/// <summary>
		/// Internal so other classes in the assembly can suspend rebinding on ItemChanged while it
		/// is set.
		/// </summary>
		internal bool cancelItemChanged = false;

		private void cm_ItemChanged(object sender,ItemChangedEventArgs e)
		{
			if(!this.cancelItemChanged)
			{
				// The changed item's row is bound again. Guard on the child count: for example,
				// index 2 needs at least three children, with rows being the first children in list
				// order. An index of -1 names no item and no row to bind.
				if (e.Index >= 0 && this.Controls.Count > e.Index)
				{
					DataRepeaterRow drt = 
						(DataRepeaterRow)this.Controls[e.Index];
					drt.DataBind();
				}
			}
		}

		private void cm_MetaDataChanged(object sender, System.EventArgs e)
		{
			// A metadata change can alter the shape of the items, so every row is rebuilt.
			this.DataBind();
		}		
	}
}
