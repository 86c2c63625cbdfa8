/*
 * Fills a Windows list view from a bound IList or IListSource through the form's CurrencyManager.
 * It keeps its own ExtendedColumnHeaderCollection and copies it into the base column list whenever
 * that collection raises Invalidate. DataBind runs again when the source, member, binding context,
 * column set or the bound list's metadata changes. A column click toggles between ascending and
 * descending, installs a ListViewItemComparer and marks the header, using themed sort flags or an
 * 8x8 arrow image list. A child label shows EmptyText when the list is erased with no items, and
 * Ctrl+C copies the selected rows as tab-separated text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Text;

namespace LanteRia.Components.WindowsUI
{
	[ToolboxBitmap(typeof(ListView))]
	public class ExtendedListView : System.Windows.Forms.ListView
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// -1 means no column is sorted; OnColumnClick and the SortOrder setter test for it before
		/// touching the header.
		/// </summary>
		private int sortColumn = -1;
		private bool autoGenerateColumns = false;
		private bool autoSizeColumns = false;
		private SortOrder sortOrder = SortOrder.None;
		private object dataSource = null;
		/// <summary>
		/// The CurrencyManager that DataBind subscribed to last; a bind to another one
		/// unsubscribes from it.
		/// </summary>
		private CurrencyManager currencyManager = null;
		/// <summary>
		/// The control's own column list, which hides base.Columns; columns_Invalidate mirrors it
		/// into the base list in the same order.
		/// </summary>
		private ExtendedColumnHeaderCollection columns = new ExtendedColumnHeaderCollection();
		/// <summary>
		/// Holds the header arrows, loaded lazily and only on the unthemed path. Index 0 is
		/// ascending and 1 is descending, matching (int)sortOrder - 1.
		/// </summary>
		private ImageList imageList;
		private Label emptyTextLabel = new Label();
		private string dataMember;
		/// <summary>
		/// Set while DataBind runs, so that column changes made during auto-generation do not make
		/// columns_Invalidate start another DataBind.
		/// </summary>
		private bool isDataBinding = false;
		private bool guessDataTypes = false;
		private string valueMember;
		private bool customSort = false;

		private event EventHandler dataSourceChanged;

		#region Public Properties

		[Category("Data")]
		[Description("Indicates the source of data for the ListView.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		public object DataSource
		{
			get { return dataSource; }
			set
			{
				// Null is accepted and clears the binding; any other value must be an IList or an
				// IListSource.
				if (value != null && !(value is IList) && !(value is IListSource))
					throw new ApplicationException("Complex DataBinding accepts as a data source either an IList or an IListSource.");

				if (dataSource != value)
				{
					dataSource = value;

					// At design time the value is only stored; no binding takes place.
					if (!this.DesignMode)
					{
						if (value == null)
						{
							// This resets the member to empty unless it is already empty. Only
							// this null path raises DataSourceChanged, because DataBind never
							// raises it, and the rows already shown are left as they are.
							if (dataMember == null || dataMember.Length > 0)
								dataMember = String.Empty;

							this.OnDataSourceChanged(EventArgs.Empty);
						}
						else
							DataBind();
					}
				}
			}
		}

		[Category("Data")]
		[Description("Indicates whether a custom IComparer should be used for sorting.")]
		[DefaultValue(false)]
		public bool CustomSort
		{
			get { return customSort; }
			set { customSort = value; }
		}

		[Category("Data")]
		[Description("Indicates a sub-list of the DataSource to show in the ListView.")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue(null)]
		public string DataMember
		{
			get { return dataMember; }
			set
			{
				if (dataMember != value)
				{
					dataMember = value;

					if (!this.DesignMode)
					{
						// With no source there is nothing to bind, so listeners are only notified.
						if (dataSource != null)
							DataBind();
						else
							OnDataSourceChanged(EventArgs.Empty);
					}
				}
			}
		}

		[Category("Data")]
		[Description("Indicates whether to automatically generate columns based on the data source.")]
		[DefaultValue(false)]
		public bool AutoGenerateColumns
		{
			get { return autoGenerateColumns; }
			set
			{
				if (autoGenerateColumns != value)
				{
					autoGenerateColumns = value;
					
					if (!this.DesignMode && dataSource != null)
						DataBind();
				}
			}
		}

		[Category("Data")]
		[Description("Indicates whether to use regular expressions to guess the data types based on the text of items.")]
		[DefaultValue(false)]
		public bool GuessDataTypes
		{
			get { return guessDataTypes; }
			set { guessDataTypes = value; }
		}

		[Category("Behavior")]
		[Description("Indicates whether columns are automatically sized to fit their contents.")]
		[DefaultValue(false)]
		public bool AutoSizeColumns
		{
			get { return autoSizeColumns; }
			set
			{
				autoSizeColumns = value;

				if (value)
					SetColumnWidths();
			}
		}

		[Category("Behavior")]
		[Description("The columns shown in Details view.")]
		[Localizable(true)]
		[MergableProperty(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public ExtendedColumnHeaderCollection Columns
		{
			get { return columns; }
		}

		[Category("Data")]
		[Description("Specifies the property of the data source from which to draw the value.")]
		[DefaultValue(null)]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor", typeof(System.Drawing.Design.UITypeEditor))]
		public string ValueMember
		{
			get { return valueMember; }
			set { valueMember = value; }
		}

		[Browsable(false)]
		public object SelectedValue
		{
			get
			{
				if (dataSource == null)
					return null;

				if ( BindingContext == null || dataSource == null || valueMember == null )
					return null;

				if (SelectedItems.Count == 0)
					return null;

				// The first selected row's Tag holds the bound item that DataBind stored, and
				// ValueMember is read from it.
				CurrencyManager cm = (CurrencyManager) BindingContext[dataSource, dataMember];

				return DataBindingHelpers.GetItemProperty(SelectedItems[0].Tag, valueMember, cm);
			}
		}

		public SortOrder SortOrder
		{
			get { return sortOrder; }
			set
			{
				sortOrder = value;
				// With no sorted column the order is only stored. Assigning ListViewItemSorter
				// re-sorts the items at once.
				if (sortColumn != -1)
				{
					ListViewItemSorter = new ListViewItemComparer(Columns[sortColumn], value);
					SetHeaderIcon(sortColumn, value);
				}
			}
		}

		public int SortColumn
		{
			get { return sortColumn; }
			set
			{
				sortColumn = value;
				// A column chosen while the order is None is stored without sorting, until an
				// order is set.
				if (sortOrder != SortOrder.None)
				{
					this.ListViewItemSorter = new ListViewItemComparer(Columns[value], sortOrder);
					SetHeaderIcon(value, sortOrder);
				}
			}
		}

		public event EventHandler DataSourceChanged
		{
			add { dataSourceChanged += value; }
			remove { dataSourceChanged -= value; }
		}

		[Description("The text displayed when the control is empty.")]
		[DefaultValue("")]
		[Category("Appearance")]
		public string EmptyText
		{
			get { return emptyTextLabel.Text; }
			set { emptyTextLabel.Text = value; }
		}

		#endregion

		#region Constructor, Dispose, InitializeComponent

		public ExtendedListView()
		{
			InitializeComponent();

			// Subscribed before any columns exist, so every later change to Columns reaches the
			// base list.
			this.columns.Invalidate += new EventHandler(columns_Invalidate);

			// The label starts 30 pixels down and fills the rest of the control; OnSizeChanged
			// keeps it that size.
			this.emptyTextLabel.Location = new System.Drawing.Point(0, 30);
			this.emptyTextLabel.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.emptyTextLabel.Width = this.Width;
			this.emptyTextLabel.Height = this.Height - 30;
			this.emptyTextLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.emptyTextLabel.UseMnemonic = false;
			this.Controls.Add(emptyTextLabel);
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
				if (components != null)
					components.Dispose();

			base.Dispose(disposing);
		}

		/// <summary>
		/// The 8x8 size and the magenta transparency match the bitmaps that GetArrowBitmap draws.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.imageList = new ImageList(components);
			this.imageList.ImageSize = new Size(8, 8);
			this.imageList.TransparentColor = Color.Magenta;
			this.View = System.Windows.Forms.View.Details;
		}

		#endregion

		#region Overrides

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			this.emptyTextLabel.Width = this.Width;
			this.emptyTextLabel.Height = this.Height - 30;
		}

		protected override void OnEnabledChanged(System.EventArgs e)
		{
			base.OnEnabledChanged (e);
			this.emptyTextLabel.Enabled = this.Enabled;
			// The label's background follows the list's own enabled and disabled look.
			if (this.Enabled)
				this.emptyTextLabel.BackColor = SystemColors.Window;
			else
				this.emptyTextLabel.BackColor = SystemColors.Control;
		}

		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (dataSourceChanged != null)
				dataSourceChanged(this, e);
		}

		#endregion

		#region Private Methods

		private void LoadHeaderImages()
		{
			// Ensure icons are loaded in to the header
			imageList.Images.Add(GetArrowBitmap(SortOrder.Ascending));
			// Ascending is added first and descending second. With SortOrder.Ascending = 1 and
			// Descending = 2, the index is (int)order - 1.
			imageList.Images.Add(GetArrowBitmap(SortOrder.Descending));
			
			// LVM_GETHEADER
			IntPtr h = NativeMethods.SendMessage(new HandleRef(this, this.Handle), 0x101F, IntPtr.Zero,IntPtr.Zero);

			// Apply sort image
			NativeMethods.SendMessage(new HandleRef(this, h), NativeMethods.HDM_SETIMAGELIST, IntPtr.Zero, imageList.Handle);
		}
		
		
		private Bitmap GetArrowBitmap(SortOrder sortOrder)
		{
			// Draws an 8x8 triangle from light and dark system pens on a magenta background that
			// the image list makes transparent. SortOrder.None gives a blank image.
			Bitmap image = new Bitmap(8, 8);
			Graphics g = Graphics.FromImage(image);
												
			Pen light = SystemPens.ControlLightLight;
			Pen dark = SystemPens.ControlDark;
			
			g.FillRectangle(Brushes.Magenta, 0, 0, 8, 8);
			
			if (sortOrder == SortOrder.Ascending)
			{
				g.DrawLine(light, 0, 7, 7, 7); 
				g.DrawLine(light, 7, 7, 4, 0); 
				g.DrawLine(dark, 3, 0, 0, 7); 
			}
			else if (sortOrder == SortOrder.Descending)
			{
				g.DrawLine(light, 4, 7, 7, 0); 
				g.DrawLine(dark, 3, 7, 0, 0); 
				g.DrawLine(dark, 0, 0, 7, 0); 
			}

			g.Dispose();

			return image; 
		}

		private void SetHeaderIcon(int columnIndex, SortOrder sortOrder)
		{
			// LVM_GETHEADER
			IntPtr h = NativeMethods.SendMessage(new HandleRef(this, this.Handle), 0x101F, IntPtr.Zero,IntPtr.Zero);

			// The format is always written; the image fields are added only on the unthemed path.
			HDITEM hi = new HDITEM();
			hi.mask = NativeMethods.HDI_FORMAT;

			// 0x1000 is HDF_BITMAP_ON_RIGHT
			ColumnHeader col = Columns[columnIndex];
			// Right-aligned headers leave out the bitmap-on-right flag, while left and centre
			// headers put the arrow after the text.
			if (col.TextAlign == HorizontalAlignment.Right)
				hi.fmt = NativeMethods.HDF_RIGHT | NativeMethods.HDF_STRING;
			else if (col.TextAlign == HorizontalAlignment.Center)
				hi.fmt = NativeMethods.HDF_CENTER | NativeMethods.HDF_STRING | 0x1000;
			else
				hi.fmt = NativeMethods.HDF_LEFT | NativeMethods.HDF_STRING | 0x1000;

			// Themed headers draw their own sort arrows from the SORTUP and SORTDOWN flags, so no
			// image list is needed.
			if (ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsApplicationThemed())
			{
				if (sortOrder == SortOrder.Ascending)
					hi.fmt |= NativeMethods.HDF_SORTUP;
				else if (sortOrder == SortOrder.Descending)
					hi.fmt |= NativeMethods.HDF_SORTDOWN;
			}
			else
			{
				if (imageList.Images.Count == 0)
					LoadHeaderImages();

				// Modify header item mask
				hi.mask |= NativeMethods.HDI_IMAGE;

				if (sortOrder != SortOrder.None)
					hi.fmt |= NativeMethods.HDF_IMAGE;
				
				// Ascending gives 0, Descending gives 1, and None gives -1, in which case
				// HDF_IMAGE is not set and no image shows.
				hi.iImage = (int)sortOrder - 1;
			}

			// Apply changes to header item (HDM_SETITEMW)
			NativeMethods.SendMessage(new HandleRef(this, h), 0x120C, columnIndex, ref hi);
		}

		protected override void OnColumnClick(ColumnClickEventArgs e)
		{
			// Remove sort icon from last sorted column
			if (sortColumn > -1)
				SetHeaderIcon(sortColumn, SortOrder.None);
			
			// Sort descending if already sorted ascending on the same column
			sortOrder = (sortOrder == SortOrder.Ascending && e.Column == sortColumn) ? SortOrder.Descending : SortOrder.Ascending;
			// Clicking column 2 three times sorts ascending, then descending, then ascending.
			// Clicking another column always starts ascending.
			sortColumn = e.Column;

			// With CustomSort the sorter is left unchanged, so the caller supplies it, for example
			// from a ColumnClick handler.
			if (customSort == false)
				this.ListViewItemSorter = new ListViewItemComparer(Columns[e.Column], sortOrder);

			// Set sort icon on clicked column
			SetHeaderIcon(e.Column, sortOrder);
			
			// The event is raised after the state changes, so handlers already see the new
			// SortColumn and SortOrder.
			base.OnColumnClick (e);
		}

		private void SetColumnWidths()
		{
			foreach (ExtendedColumnHeader col in columns)
				col.Width = -2;
		}

		#endregion

		#region Events

		private void columns_Invalidate(object sender, EventArgs e)
		{
			// The base column list is rebuilt in the order of the extended collection.
			base.Columns.Clear();
			foreach(ExtendedColumnHeader col in columns)
				base.Columns.Add(col);

			if (!isDataBinding && dataSource != null && !this.DesignMode)
				DataBind();
		}

		#endregion

		#region DataBinding

		protected override void OnBindingContextChanged(EventArgs e)
		{
			// The CurrencyManager comes from the BindingContext, so a new context needs a fresh
			// bind.
			if (dataSource != null)
				DataBind();

			base.OnBindingContextChanged (e);
		}

		private void DataBind()
		{
			if (BindingContext != null && !this.DesignMode)
			{
				isDataBinding = true;

				CurrencyManager cm = (CurrencyManager) BindingContext[dataSource, dataMember];
		
				// Removing each handler before adding it means repeated binds leave exactly one
				// subscription per manager, and the manager bound before is left.
				if (this.currencyManager != null && this.currencyManager != cm)
				{
					this.currencyManager.ItemChanged -= new System.Windows.Forms.ItemChangedEventHandler(this.cm_ItemChanged);
					this.currencyManager.MetaDataChanged -= new System.EventHandler(this.cm_MetaDataChanged);
				}
				this.currencyManager = cm;
				cm.ItemChanged -= new System.Windows.Forms.ItemChangedEventHandler(this.cm_ItemChanged);	
				cm.ItemChanged += new System.Windows.Forms.ItemChangedEventHandler(this.cm_ItemChanged);	
				cm.MetaDataChanged -= new System.EventHandler(this.cm_MetaDataChanged);	
				cm.MetaDataChanged += new System.EventHandler(this.cm_MetaDataChanged);	

				// An empty list only clears the rows, so that EmptyText shows; the rest of the
				// refresh is skipped.
				if (cm.Count == 0)
					this.Items.Clear();
				else
				{
					this.BeginUpdate();
					this.Items.Clear();

					PropertyDescriptorCollection pdc = cm.GetItemProperties();

					if (pdc.Count > 0)
					{
						if (autoGenerateColumns)
						{
							// Changes to the columns here raise Invalidate, and isDataBinding
							// stops that from binding again.
							if (columns.Count > 0)
								columns.Clear();

							foreach(PropertyDescriptor pd in pdc)
							{
								// ValueMember and an ImageIndex property never get a column of
								// their own.
								if (pd.Name != this.valueMember && pd.Name != "ImageIndex")
								{
									ExtendedColumnHeader ch = new ExtendedColumnHeader();
									ch.Text = pd.Name;
									ch.MappingName = pd.Name;
									columns.Add(ch);
								}
							}
						}

						foreach (object dataItem in cm.List)
						{
							ListViewItem lvi = new ListViewItem();

							lvi.Tag = dataItem;

							if (autoGenerateColumns)
							{
								// The first property that is not skipped becomes the row text and
								// later ones become subitems. With properties Id, Name and
								// ImageIndex and ValueMember "Id", the row shows Name and takes
								// its image from ImageIndex.
								bool isFirstItem = false;

								for(int j=0; j<pdc.Count; j++)
								{
									if (pdc[j].Name == "ImageIndex")
									{
										object imageIndexProperty = DataBindingHelpers.GetItemProperty(dataItem, pdc[j].Name, cm);

										// An ImageIndex value that is not an int is ignored.
										if (imageIndexProperty is int)
										{
											lvi.ImageIndex = (int)imageIndexProperty;
										}
									}
									else if (pdc[j].Name != this.valueMember)
									{
										string propertyValue = DataBindingHelpers.GetItemText(dataItem, pdc[j].Name, cm);

										if (isFirstItem == false)
										{
											lvi.Text = propertyValue;
											isFirstItem = true;
										}
										else
											lvi.SubItems.Add(propertyValue);
									}
								}
							}
							else
							{
								// With defined columns, column 0 fills the row text and each later
								// column fills a subitem by position, read through its
								// MappingName. Without columns, the rows stay without text.
								if (this.Columns.Count > 0)
									lvi.Text = GetFormattedText(0, dataItem);

								foreach(PropertyDescriptor pd in pdc)
								{
									if (pd.Name == "ImageIndex")
									{
										object imageIndexProperty = DataBindingHelpers.GetItemProperty(dataItem, "ImageIndex", cm);

										// The loop stops at the first ImageIndex property, whether
										// or not its value is an int.
										if (!(imageIndexProperty is int))
											break;

										lvi.ImageIndex = (int)imageIndexProperty;

										break;
									}
								}

								for(int i=1; i<this.Columns.Count; i++)
								{
									string itemText = GetFormattedText(i, dataItem);
									lvi.SubItems.Add(itemText);
								}
							}

							this.Items.Add(lvi);
						}
					}			

					// Widths are fitted only when AutoSizeColumns is set.
					if (autoSizeColumns)
						SetColumnWidths();

					this.EndUpdate();
				}

				isDataBinding = false;
			}
		}

		private string GetFormattedText(int columnNumber, object dataItem)
		{
			string formattedText;
			string format;
			CurrencyManager cm = (CurrencyManager) BindingContext[dataSource, dataMember];

			// With Format "N2" the value 3.5 is formatted through "{0:N2}" to "3.50" in an en-US
			// culture. Without a format, the helper's text form is used.
			if (columns[columnNumber].Format != null && (format = columns[columnNumber].Format).Length > 0)
			{
				string formatString = "{0:" + format + "}";

				object propertyValue = DataBindingHelpers.GetItemProperty(dataItem, columns[columnNumber].MappingName, cm);

				formattedText = String.Format(formatString, propertyValue);
			}
			else
				formattedText = DataBindingHelpers.GetItemText(dataItem, columns[columnNumber].MappingName, cm);

			return formattedText;
		}

		#endregion

		#region Message Handling

		protected override void WndProc(ref Message m)
		{
			// The base list view handles the message first, and the control then reacts.
			base.WndProc (ref m);

			switch(m.Msg)
			{
				case NativeMethods.WM_THEMECHANGED:
					WmThemeChanged();
					break;

				// Mono's Windows Forms erases the background within WM_PAINT and sends no
				// WM_ERASEBKGND, so the label follows the rows on either.
				case NativeMethods.WM_PAINT:
				case NativeMethods.WM_ERASEBKGND:
					WmEraseBackground();
					break;

				case NativeMethods.LVM_DELETEALLITEMS:
					LvmDeleteAllItems();
					break;
			}
		}

		private void WmThemeChanged()
		{
			if (!ThemeHelpers.IsApplicationThemed() && imageList.Images.Count == 0)
				LoadHeaderImages();

			Invalidate();
		}

		private void WmEraseBackground()
		{
			// Each background erase shows the empty-text label exactly when there are no rows.
			emptyTextLabel.Visible = (Items.Count == 0);
		}

		private void LvmDeleteAllItems()
		{
			// After the native list deletes all its items, the label is shown.
			emptyTextLabel.Visible = true;
		}

		#endregion

		#region Keyboard Events

		protected override void OnKeyUp(KeyEventArgs e)
		{
			// Only Ctrl+C with no other modifier matches.
			if (e.KeyData == (Keys.Control | Keys.C))
			{
				StringBuilder sb = new StringBuilder();	

				foreach(ListViewItem lvi in this.SelectedItems)
				{
					bool isFirst = true;
					foreach(ListViewItem.ListViewSubItem lvsi in lvi.SubItems)
					{
						if (!isFirst) sb.Append("\t");

						sb.Append( lvsi.Text );
						isFirst = false;
					}

					// Selected rows come in index order, so only the last row gets no line break.
					// Rows 2 and 5 give "a\tb\r\nc\td".
					if (lvi.Index < this.SelectedItems[SelectedItems.Count - 1].Index)
						sb.Append("\r\n");
					
				}

				// Passing true keeps the text on the clipboard after the application exits.
				Clipboard.SetDataObject(sb.ToString(), true);
			}

			base.OnKeyUp (e);
		}

		#endregion

		#region Data Source Events

		private void cm_ItemChanged (object sender, ItemChangedEventArgs e)
		{
			// Only a change reported with index -1 rebinds; changes to single items leave the rows
			// as they are.
			if (e.Index == -1 && dataSource != null)
				DataBind();
		}

		private void cm_MetaDataChanged (object sender, EventArgs e)
		{
			if (dataSource != null)
				DataBind();
		}

		#endregion
	}
}
