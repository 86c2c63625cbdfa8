/*
 * Drives a bound list's CurrencyManager from a strip of buttons and a record-number box, and
 * mirrors the manager's position back into those controls. The manager is supplied through the
 * CurrencyManager property, which subscribes to PositionChanged. From then on every move, whether
 * from a button, the number box or elsewhere, returns through currencyManager_PositionChanged,
 * which refreshes the number and enables or disables the buttons. Navigation, add and delete first
 * raise a cancellable Before event and skip the action if any handler sets Cancel; add and delete
 * then raise an After event. The "of N" total and the box's limits are refreshed by the property,
 * by add and by delete.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Resources;
namespace LanteRia.Components.WindowsUI
{
	[ToolboxBitmap(typeof(DataNavigator), "DataNavigator.bmp")]
	public class DataNavigator : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing delegates for the public events declared below with explicit add and remove
		/// accessors; the On methods invoke them.
		/// </summary>
		private event System.ComponentModel.CancelEventHandler beforeRecordAdded;
		private event System.ComponentModel.CancelEventHandler beforeRecordDeleted;
		private event System.ComponentModel.CancelEventHandler beforeRecordNavigate;
		private event System.EventHandler afterRecordAdded;
		private event System.EventHandler afterRecordDeleted;
		private ThemedButton lastRecordThemedButton;
		private ThemedButton firstRecordThemedButton;
		private ThemedButton previousRecordThemedButton;
		private ThemedButton nextRecordThemedButton;
		private System.Windows.Forms.Label totalRecordsLabel;
		private ThemedButton deleteRecordThemedButton;
		private ThemedButton newRecordThemedButton;
		private NumberBox currentRecordNumberBox;
		/// <summary>
		/// When true, the add and delete buttons are taken out of Controls and the control is 224
		/// pixels wide instead of 296.
		/// </summary>
		private bool readOnly = false;
		/// <summary>
		/// Only TextChanged assigns this and it assigns true, so once the box text has changed the
		/// Leave handler always moves the position.
		/// </summary>
		private bool hasCurrentRecordChanged = false;
		/// <summary>
		/// Null until the CurrencyManager property is assigned; the click and Leave handlers use it
		/// without a check, so it must be set before the user interacts.
		/// </summary>
		private System.Windows.Forms.CurrencyManager currencyManager;

		private System.ComponentModel.Container components = null;

		public DataNavigator()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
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
				// Detaches from the manager, which may live on.
				this.CurrencyManager = null;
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
			ResourceManager resources = 
				new ResourceManager(typeof(DataNavigator));

			this.lastRecordThemedButton = new ThemedButton();
			this.firstRecordThemedButton = new ThemedButton();
			this.previousRecordThemedButton = new ThemedButton();
			this.nextRecordThemedButton = new ThemedButton();
			this.totalRecordsLabel = new System.Windows.Forms.Label();
			this.deleteRecordThemedButton = new ThemedButton();
			this.newRecordThemedButton = new ThemedButton();
			this.currentRecordNumberBox = new NumberBox();
			this.SuspendLayout();
			// 
			// lastRecordThemedButton
			// 
			this.lastRecordThemedButton.Image = 
				((System.Drawing.Image)(resources.GetObject("lastRecordThemedButton.Image")));
			this.lastRecordThemedButton.Location = new System.Drawing.Point(192, 0);
			this.lastRecordThemedButton.Name = "lastRecordThemedButton";
			this.lastRecordThemedButton.Size = new System.Drawing.Size(32, 23);
			this.lastRecordThemedButton.TabIndex = 5;
			this.lastRecordThemedButton.Click += new System.EventHandler(this.lastRecordThemedButton_Click);
			// 
			// firstRecordThemedButton
			// 
			this.firstRecordThemedButton.Enabled = false;
			this.firstRecordThemedButton.Image = 
				((System.Drawing.Image)(resources.GetObject("firstRecordThemedButton.Image")));
			this.firstRecordThemedButton.Location = new System.Drawing.Point(0, 0);
			this.firstRecordThemedButton.Name = "firstRecordThemedButton";
			this.firstRecordThemedButton.Size = new System.Drawing.Size(32, 23);
			this.firstRecordThemedButton.TabIndex = 0;
			this.firstRecordThemedButton.Click += new System.EventHandler(this.firstRecordThemedButton_Click);
			// 
			// previousRecordThemedButton
			// 
			this.previousRecordThemedButton.Enabled = false;
			this.previousRecordThemedButton.Image = 
				((System.Drawing.Image)(resources.GetObject("previousRecordThemedButton.Image")));
			this.previousRecordThemedButton.Location = new System.Drawing.Point(32, 0);
			this.previousRecordThemedButton.Name = "previousRecordThemedButton";
			this.previousRecordThemedButton.Size = new System.Drawing.Size(32, 23);
			this.previousRecordThemedButton.TabIndex = 1;
			this.previousRecordThemedButton.Click += new System.EventHandler(this.previousRecordThemedButton_Click);
			// 
			// nextRecordThemedButton
			// 
			this.nextRecordThemedButton.Image = 
				((System.Drawing.Image)(resources.GetObject("nextRecordThemedButton.Image")));
			this.nextRecordThemedButton.Location = new System.Drawing.Point(160, 0);
			this.nextRecordThemedButton.Name = "nextRecordThemedButton";
			this.nextRecordThemedButton.Size = new System.Drawing.Size(32, 23);
			this.nextRecordThemedButton.TabIndex = 4;
			this.nextRecordThemedButton.Click += new System.EventHandler(this.nextRecordThemedButton_Click);
			// 
			// totalRecordsLabel
			// 
			this.totalRecordsLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.totalRecordsLabel.Location = new System.Drawing.Point(120, 4);
			this.totalRecordsLabel.Name = "totalRecordsLabel";
			this.totalRecordsLabel.Size = new System.Drawing.Size(40, 16);
			this.totalRecordsLabel.TabIndex = 3;
			this.totalRecordsLabel.Text = "of 0";
			// 
			// deleteRecordThemedButton
			// 
			this.deleteRecordThemedButton.Image = 
				((System.Drawing.Image)(resources.GetObject("deleteRecordThemedButton.Image")));
			this.deleteRecordThemedButton.Location = new System.Drawing.Point(264, 0);
			this.deleteRecordThemedButton.Name = "deleteRecordThemedButton";
			this.deleteRecordThemedButton.Size = new System.Drawing.Size(32, 23);
			this.deleteRecordThemedButton.TabIndex = 7;
			this.deleteRecordThemedButton.Click += new System.EventHandler(this.deleteRecordThemedButton_Click);
			// 
			// newRecordThemedButton
			// 
			this.newRecordThemedButton.Image = 
				((System.Drawing.Image)(resources.GetObject("newRecordThemedButton.Image")));
			this.newRecordThemedButton.Location = new System.Drawing.Point(232, 0);
			this.newRecordThemedButton.Name = "newRecordThemedButton";
			this.newRecordThemedButton.Size = new System.Drawing.Size(32, 23);
			this.newRecordThemedButton.TabIndex = 6;
			this.newRecordThemedButton.Click += new System.EventHandler(this.newRecordThemedButton_Click);
			// 
			// currentRecordNumberBox
			// 
			this.currentRecordNumberBox.Location = new System.Drawing.Point(72, 1);
			this.currentRecordNumberBox.Maximum = new Decimal(new int[] {
																			2147483647,
																			0,
																			0,
																			0});
			this.currentRecordNumberBox.Name = "currentRecordNumberBox";
			this.currentRecordNumberBox.Size = new System.Drawing.Size(40, 20);
			this.currentRecordNumberBox.TabIndex = 2;
			this.currentRecordNumberBox.Leave += new System.EventHandler(this.currentRecordNumberBox_Leave);
			this.currentRecordNumberBox.TextChanged += new System.EventHandler(this.currentRecordNumberBox_TextChanged);
			// 
			// DataNavigator
			// 
			this.Controls.Add(this.currentRecordNumberBox);
			this.Controls.Add(this.deleteRecordThemedButton);
			this.Controls.Add(this.newRecordThemedButton);
			this.Controls.Add(this.lastRecordThemedButton);
			this.Controls.Add(this.firstRecordThemedButton);
			this.Controls.Add(this.previousRecordThemedButton);
			this.Controls.Add(this.nextRecordThemedButton);
			this.Controls.Add(this.totalRecordsLabel);
			this.Name = "DataNavigator";
			this.Size = new System.Drawing.Size(296, 24);
			this.ResumeLayout(false);

		}
		#endregion

		[Category("Behavior")]
		[Description("Indicates whether the add and delete buttons should be displayed.")]
		[DefaultValue(false)]
		public bool ReadOnly
		{
			get
			{
				return this.readOnly;
			}
			set
			{
				// Acting only on a real change keeps the buttons from being added or removed
				// twice.
				if(this.readOnly != value)
				{
					this.readOnly = value;
					
					if(this.readOnly)
					{
						this.Controls.Remove(
							this.newRecordThemedButton);
						this.Controls.Remove(
							this.deleteRecordThemedButton);
						// 224 is the right edge of the last-record button (192 + 32);
						// SetBoundsCore enforces the same width.
						this.Width = 224;
					}
					else
					{
						this.Controls.Add(
							this.newRecordThemedButton);
						this.Controls.Add(
							this.deleteRecordThemedButton);
						// 296 is the right edge of the delete button (264 + 32).
						this.Width = 296;
					}
				}
			}
		}

		[Browsable(false)]
		public CurrencyManager CurrencyManager
		{
			set
			{
				// Reassigning the same manager is ignored, so the PositionChanged handler is never
				// attached twice.
				if(this.currencyManager != value)
				{
					if(this.currencyManager != null)
					{
						// Detach from the old manager so its position changes no longer reach this
						// control.
						this.currencyManager.PositionChanged -= 
							new EventHandler(this.currencyManager_PositionChanged);
					}

					this.currencyManager = value;

					// The buttons' enabled state is not recomputed here; it changes only on the
					// next PositionChanged.
					if(value != null)
					{
						this.currencyManager.PositionChanged += 
							new EventHandler(this.currencyManager_PositionChanged);

						// The limits are set first, so the new position fits. Maximum is the count,
						// and the digit count that of the total, e.g. 250 records gives 3.
						this.currentRecordNumberBox.Maximum = 
							this.currencyManager.Count;
						this.currentRecordNumberBox.MaxSignificantFigures = 
							this.currencyManager.Count.ToString().Length;
						// The box shows one-based numbers; with an empty list Position is -1, so
						// the box shows 0.
						this.currentRecordNumberBox.Value = 
							this.currencyManager.Position + 1;
						this.totalRecordsLabel.Text = 
							string.Format("of {0}", this.currencyManager.Count);
					}
				}
			}
			get
			{
				return this.currencyManager;
			}
		}

		[Category("Data")]
		[Description("Event fired before a record is added to the data source.")]
		public event CancelEventHandler BeforeRecordAdded
		{
			add
			{
				this.beforeRecordAdded += value;
			}
			remove 
			{ 
				this.beforeRecordAdded -= value;
			}
		}

		[Category("Data")]
		[Description("Event fired before a record is deleted from the data source.")]
		public event CancelEventHandler BeforeRecordDeleted
		{
			add
			{
				this.beforeRecordDeleted += value;
			}
			remove 
			{ 
				this.beforeRecordDeleted -= value;
			}
		}

		/// <summary>
		/// Event fired before current record changes.
		/// </summary>
		[Category("Data")]
		[Description("Event fired before the current record changes.")]
		public event CancelEventHandler BeforeRecordNavigate
		{
			add
			{
				this.beforeRecordNavigate += value;
			}
			remove 
			{ 
				this.beforeRecordNavigate -= value;
			}
		}

		[Category("Data")]
		[Description("Event fired after a record has been added to the data source.")]
		public event EventHandler AfterRecordAdded
		{
			add
			{
				this.afterRecordAdded += value;
			}
			remove 
			{ 
				this.afterRecordAdded -= value;
			}
		}

		[Category("Data")]
		[Description("Event fired after a record has been deleted from the data source.")]
		public event EventHandler AfterRecordDeleted
		{
			add
			{
				this.afterRecordDeleted += value;
			}
			remove 
			{ 
				this.afterRecordDeleted -= value;
			}
		}

		/// <summary>
		/// Ignores the requested width and height: the control is always 24 pixels high and 224 or
		/// 296 wide depending on ReadOnly, whatever the designer or layout asks for.
		/// </summary>
		protected override void SetBoundsCore(int x, int y, int width, 
			int height, BoundsSpecified specified)
		{
			if(this.readOnly)
			{
				base.SetBoundsCore(x, y, 224, 24, specified);
			}
			else
			{
				base.SetBoundsCore(x, y, 296, 24, specified);
			}
		}


		/// <summary>
		/// Runs when focus leaves the box. It clamps the typed number to 0..Count, then, if the
		/// text was edited, moves to that one-based record. With 3 records, typing 7 becomes 3 and
		/// Position becomes 2. Unlike the buttons, this path raises no BeforeRecordNavigate.
		/// </summary>
		private void currentRecordNumberBox_Leave(object sender, System.EventArgs e)
		{
			if(this.currentRecordNumberBox.Value > 
				this.currencyManager.Count)
			{
				this.currentRecordNumberBox.Value = 
					this.currencyManager.Count;
			}
			else if(this.currentRecordNumberBox.Value < 0)
			{
				this.currentRecordNumberBox.Value = 
					0;
			}
			
			if(this.hasCurrentRecordChanged)
			{
				this.currencyManager.Position = 
					Convert.ToInt32(this.currentRecordNumberBox.Value) - 1;
			}
		}

		private void currentRecordNumberBox_TextChanged(object sender, System.EventArgs e)
		{
			this.hasCurrentRecordChanged = true;
		}

		/// <summary>
		/// Each navigation button raises BeforeRecordNavigate with fresh arguments and moves only
		/// if no handler set Cancel; the resulting PositionChanged updates the display.
		/// </summary>
		private void firstRecordThemedButton_Click(object sender, 
			System.EventArgs e)
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			this.OnBeforeRecordNavigate(cancelEventArgs);

			if(!cancelEventArgs.Cancel)
			{
				this.currencyManager.Position = 0;
			}
		}

		private void previousRecordThemedButton_Click(object sender, 
			System.EventArgs e)
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			this.OnBeforeRecordNavigate(cancelEventArgs);

			if(!cancelEventArgs.Cancel)
			{
				this.currencyManager.Position--;
			}
		}

		private void nextRecordThemedButton_Click(object sender, 
			System.EventArgs e)
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			this.OnBeforeRecordNavigate(cancelEventArgs);

			if(!cancelEventArgs.Cancel)
			{
				this.currencyManager.Position++;
			}
		}

		private void lastRecordThemedButton_Click(object sender, System.EventArgs e)
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			this.OnBeforeRecordNavigate(cancelEventArgs);

			if(!cancelEventArgs.Cancel)
			{
				// Count is one past the last index; the CurrencyManager keeps its position within
				// the list, so this lands on the last record.
				this.currencyManager.Position = 
					this.currencyManager.Count;
			}
		}

		/// <summary>
		/// With one record, Position is 0 and all four buttons are disabled. With an empty list,
		/// Position is -1, so first and previous stay enabled, while next and last, matching Count
		/// - 1 = -1, are disabled.
		/// </summary>
		private void currencyManager_PositionChanged(object sender, EventArgs e)
		{
			this.currentRecordNumberBox.Value = 
				this.currencyManager.Position + 1;
			
			if(this.currencyManager.Position == 0)
			{
				this.firstRecordThemedButton.Enabled = false;
				this.previousRecordThemedButton.Enabled = false;
			}
			else
			{
				this.firstRecordThemedButton.Enabled = true;
				this.previousRecordThemedButton.Enabled = true;
			}

			if(this.currencyManager.Position == this.currencyManager.Count - 1)
			{
				this.nextRecordThemedButton.Enabled = false;
				this.lastRecordThemedButton.Enabled = false;
			}
			else
			{
				this.nextRecordThemedButton.Enabled = true;
				this.lastRecordThemedButton.Enabled = true;
			}
		}

		/// <summary>
		/// Maximum and the digit count are raised to Count + 1 before AddNew, so the new record's
		/// number already fits when AddNew moves onto it and PositionChanged writes Position + 1
		/// into the box. For example, 99 records become 100, which takes 3 digits.
		/// </summary>
		private void newRecordThemedButton_Click(object sender, System.EventArgs e)
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			this.OnBeforeRecordAdded(cancelEventArgs);

			if(!cancelEventArgs.Cancel)
			{
				this.currentRecordNumberBox.Maximum = 
					this.currencyManager.Count + 1;
				this.currentRecordNumberBox.MaxSignificantFigures = (this.currencyManager.Count + 1).ToString().Length;
				
				this.currencyManager.AddNew();
				
				// Read after AddNew so the total includes the added record.
				this.totalRecordsLabel.Text = 
					string.Format("of {0}", this.currencyManager.Count);
				
				this.OnAfterRecordAdded(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Removes the current record, then recomputes the label, Maximum and digit count from the
		/// new Count; for example, 10 records become 9 and the digit count drops from 2 to 1.
		/// </summary>
		private void deleteRecordThemedButton_Click(object sender, 
			System.EventArgs e)
		{
			CancelEventArgs cancelEventArgs = new CancelEventArgs();
			this.OnBeforeRecordDeleted(cancelEventArgs);

			// An empty list has no current record, Position -1, to remove.
			if(!cancelEventArgs.Cancel && this.currencyManager.Position >= 0)
			{
				this.currencyManager.RemoveAt(
					this.currencyManager.Position);
					
				this.totalRecordsLabel.Text = 
					string.Format("of {0}", this.currencyManager.Count);
                
				this.currentRecordNumberBox.Maximum = 
					this.currencyManager.Count;
				this.currentRecordNumberBox.MaxSignificantFigures = this.currencyManager.Count.ToString().Length;
				// Where the position stayed, no PositionChanged follows, so the buttons are set here.
				this.currencyManager_PositionChanged(this, EventArgs.Empty);

				this.OnAfterRecordDeleted(EventArgs.Empty);
			}
		}

		/// <summary>
		/// The On methods are virtual so a derived control can intercept a notification; the caller
		/// reads back any Cancel a handler set once this returns.
		/// </summary>
		protected virtual void OnBeforeRecordAdded(CancelEventArgs e)
		{
			//Send event notification.
			if(this.beforeRecordAdded != null)
			{
				this.beforeRecordAdded(this, e);
			}
		}


		protected virtual void OnBeforeRecordDeleted(CancelEventArgs e)
		{
			//Send event notification.
			if(this.beforeRecordDeleted != null)
			{
				this.beforeRecordDeleted(this, e);
			}
		}
		
		
		protected virtual void OnBeforeRecordNavigate(CancelEventArgs e)
		{
			//Send event notification.
			if(this.beforeRecordNavigate != null)
			{
				this.beforeRecordNavigate(this, e);
			}
		}

		protected virtual void OnAfterRecordAdded(EventArgs e)
		{
			//Send event notification.
			if(this.afterRecordAdded != null)
			{
				this.afterRecordAdded(this, e);
			}
		}

		protected virtual void OnAfterRecordDeleted(EventArgs e)
		{
			//Send event notification.
			if(this.afterRecordDeleted != null)
			{
				this.afterRecordDeleted(this, e);
			}
		}
	}
}
