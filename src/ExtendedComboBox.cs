/*
 * Extends the standard combo box with per-item images and fonts, a read-only mode and type-ahead
 * completion. Items come either from the ExtendedComboBoxItems collection, which is copied into
 * Items whenever it raises Invalidate, or from ordinary or data-bound Items. Setting ImageList
 * switches the control to owner drawing, and OnDrawItem then paints each item's image and its text
 * through GDI calls. The read-only state is kept in a field and pushed into the native edit window
 * whenever ReadOnly is set or the handle is created. OnKeyPress completes typed text against the
 * list when IsAutoComplete is on.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Text;
using System.Data;
using System.Reflection;

namespace LanteRia.Components.WindowsUI
{
    /// <summary>
    /// Summary description for ExtendedComboBox.
    /// </summary>
    [ToolboxBitmap(typeof(ComboBox))]
    public class ExtendedComboBox : ComboBox
    {
        #region Fields

        /// <summary>
        /// Read only by OnKeyPress; completion is off by default.
        /// </summary>
        private bool isAutoComplete;
        /// <summary>
        /// Kept even before the handle exists, so OnHandleCreated can apply it to the native
        /// windows later.
        /// </summary>
        private bool readOnly = false;

        /// <summary>
        /// Shared with OnDrawItem, which draws images from it and also shifts the text by its image
        /// width.
        /// </summary>
        private ImageList imageList;

        private System.ComponentModel.Container components = null;

        #endregion
        #region Events

        /// <summary>
        /// Backing delegate for ReadOnlyChanged, raised only from the ReadOnly setter once a handle
        /// exists.
        /// </summary>
        event EventHandler readOnlyChanged;
        public event System.EventHandler ReadOnlyChanged
        {
            add
            {
                readOnlyChanged += value;
            }
            remove
            {
                readOnlyChanged -= value;
            }
        }

        #endregion

        #region public Properties

        [Description("Controls whether the text in the edit control can be changed or not.")]
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            // At run time, read-only disables the whole combo box so the list cannot be dropped or
            // changed. The edit child window is then re-enabled and given EM_SETREADONLY, so its
            // text stays visible and selectable but cannot be edited. Before the handle exists,
            // only the field changes and no event is raised. In design mode the control stays
            // enabled.
            set
            {
                readOnly = value;
                if (IsHandleCreated)
                {
                    if (this.DesignMode || value == false)
                        base.Enabled = true;
                    else
                        base.Enabled = false;

                    HandleRef hwnd = GetEditHandle();
                    if (value || this.Enabled == true)
                        NativeMethods.EnableWindow(hwnd, true);
                    // The same message both sets and clears read-only, according to the value
                    // passed.
                    NativeMethods.SendMessage(hwnd, NativeMethods.EM_SETREADONLY, value, (IntPtr)0);
                    // Forces a repaint so the list-style box shows its new enabled state.
                    if (DropDownStyle == ComboBoxStyle.DropDownList)
                        Invalidate();
                    OnReadOnlyChanged(EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Indicates whether the combo box should display AutoComplete suggestions.
        /// </summary>
        [Category("Behavior")]
        [Description("Indicates whether the combo box should display AutoComplete suggestions.")]
        [DefaultValue(false)]
        public bool IsAutoComplete
        {
            set
            {
                isAutoComplete = value;
            }
            get
            {
                return isAutoComplete;
            }
        }

        /// <summary>
        /// The ImageList that contains the image to display next to the items.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(null)]
        [Description("The ImageList that contains the image to display next to the items.")]
        public new ImageList ImageList
        {
            get
            {
                return imageList;
            }
            // Owner drawing is needed when there are images or per-item fonts. Clearing the list
            // returns to Normal drawing only when the item collection's ContainsFontDefinition
            // also reports false.
            set
            {
                imageList = value;
                if (value == null && !extendedComboBoxItems.ContainsFontDefinition())
                    DrawMode = DrawMode.Normal;
                else
                    DrawMode = DrawMode.OwnerDrawFixed;
            }
        }



        /// <summary>
        /// returns the text contents of the combobox
        /// required b.c. the Text property on the base class returns the DisplayMember of the current item
        /// </summary>
        public new string Text
        {
            // The edit window is read with a 256-character buffer, and GetWindowText keeps one
            // slot for the terminator, so bound text longer than 255 characters comes back cut
            // short.
            get
            {
                // if this is a databound combobox, must use a Win32 API call to get the contents of the edit control
                if (this.DataSource != null)
                {
                    // gets the window that handles the actual edit control within the combobox
                    HandleRef hwndEdit = GetEditHandle();

                    // without an edit window to read, the text that the box holds is its contents
                    if (hwndEdit.Handle == IntPtr.Zero)
                        return base.Text;

                    // create a .Net StringBuilder to receive the text from the combobox
                    StringBuilder acText = new StringBuilder(256);
                    NativeMethods.GetWindowText(hwndEdit, acText, 256);

                    return acText.ToString();
                }
                else // not databound
                {
                    // just call the base class
                    return base.Text;
                }
            }
            set
            {
                base.Text = value;
            }
        }

        [Category("Data")]
        [Description("The extended items in the combo box.")]
        [MergableProperty(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Localizable(true)]
        public ExtendedComboBoxItemCollection ExtendedComboBoxItems
        {
            get
            {
                return extendedComboBoxItems;
            }
        }

        
		/// <summary>
		/// Indicates whether the user or code drawing will be used to draw the items of the combo box dynamically
		/// </summary>
		[Category("Behavior")]
		[DefaultValue(DrawMode.Normal)]
		[Description("Indicates whether your code or the control will handle drawing of elements in the list.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		new public DrawMode DrawMode
		{
			// With an image list set, the getter reports Normal while the base is kept
			// owner-drawn. Setting Normal then keeps OwnerDrawFixed, so images are still drawn;
			// any other mode is passed straight to the base.
			get
			{
				if (imageList != null)
					return DrawMode.Normal;
				else
					return base.DrawMode;
			}
			set
			{
				// As in its base class, if no imageList is set for 
				// use by custom drawing, then changes are ignored
				if (value == DrawMode.Normal)
				{
					if (imageList == null)
						base.DrawMode = DrawMode.Normal;
					else
						base.DrawMode = DrawMode.OwnerDrawFixed;
				}
				else // if not setting to normal, must be owner drawn
					base.DrawMode = value;
			}
		}

		internal void SetOwnerDrawFixedInternal()
		{
			// Sets the base mode directly, skipping the image-list check in the DrawMode setter.
			base.DrawMode = DrawMode.OwnerDrawFixed;
		}


		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		[Bindable( true )]
		public object SelectedValue 
		{
			// An ExtendedComboBoxItem's value is its Tag, which ColorPicker uses to store each
			// KnownColor. Other items fall back to the base behaviour, which uses ValueMember.
			get 
			{
                if (SelectedItem is ExtendedComboBoxItem)
                {
                    ExtendedComboBoxItem item = (ExtendedComboBoxItem)SelectedItem;
                    return item.Tag;
                }
                else
				    return base.SelectedValue;				
			}
			set
			{
                // Tags are compared with Equals, so a boxed value such as a KnownColor matches an
                // equal one. The first matching item is selected, and if nothing matches the
                // selection is unchanged.
                // The base setter is used only when the extended collection is empty.
                if (extendedComboBoxItems.Count > 0)
                {
                    foreach (ExtendedComboBoxItem item in this.extendedComboBoxItems)
                    {
                        if (object.Equals(item.Tag, value))
                        {
                            this.SelectedItem = item;
                            return;
                        }
                    }
                }
                else
				    base.SelectedValue = value;
			}
        }

        #endregion

        public ExtendedComboBox()
        {
            // The subscription must happen at construction so every later change to the collection
            // rebuilds Items.
            extendedComboBoxItems = new ExtendedComboBoxItemCollection(this);
            extendedComboBoxItems.Invalidate +=new EventHandler(extendedComboBoxItems_Invalidate);
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion

        private HandleRef GetEditHandle()
        {
            // GetComboBoxInfo requires cbSize to be filled in first. Reading Handle creates the
            // native window if it does not exist yet.
            COMBOBOXINFO cbi = new COMBOBOXINFO();
            cbi.cbSize = Marshal.SizeOf(cbi);
            NativeMethods.GetComboBoxInfo(new HandleRef(this, this.Handle), ref cbi);
            return new HandleRef(this, cbi.hwndEdit);
        }

        /// <summary>
        /// Example: the text is "ap" with the caret at 2, and 'p' is typed. FindString("app") finds
        /// "Apple", so Text becomes "Apple", selStart is 3 (2 + 1) and selLength is 4 (5 - 2 + 1).
        /// The completion replaces the typed casing with the item's own.
        /// </summary>
        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            if (isAutoComplete)
            {
                if (!char.IsControl(e.KeyChar) && DropDownStyle != ComboBoxStyle.DropDownList)
                {
                    // FindString returns the first item whose text starts with the string,
                    // ignoring case, or -1 if there is none.
                    int result = FindString(Text.Substring(0, this.SelectionStart) + e.KeyChar.ToString());
                    if (result > -1)
                    {
                        object item = Items[result];
                        string itemText;
                        // The text compared here must be the same text the list shows: the string
                        // itself, the DisplayMember value of a bound item, or ToString otherwise.
                        if (item is string)
                            itemText = (string)item;
                        else if (this.DataSource != null)
                            itemText = DataBindingHelpers.GetItemText(item, this.DisplayMember, this.DataManager);
                        else
                            itemText = item.ToString();
                            
                        int selStart = Text.Substring(0, this.SelectionStart).Length + 1;
                        int selLength = itemText.Length - Text.Substring(0, this.SelectionStart).Length + 1;
                        this.Text = itemText;
                        this.SelectionStart = selStart;
                        this.SelectionLength = selLength;
                        // Marking the key handled stops the base from inserting the character a
                        // second time, since Text already contains it.
                        e.Handled = true;
                    }
                }
            }
            base.OnKeyPress(e);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // a data-bound combo box also raises TextChanged when the selection changes
            if (this.DataSource != null)
                base.OnTextChanged(e);
        }

        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);

            // Handle creation, or re-creation, builds fresh native windows without the read-only
            // state, and the ReadOnly setter only sends messages once a handle exists. The state
            // is therefore applied again here.
            if (readOnly)
            {
                if (!DesignMode)
                    base.Enabled = false;
                HandleRef hwnd = GetEditHandle();
                NativeMethods.EnableWindow(hwnd, true);
                NativeMethods.SendMessage(hwnd, NativeMethods.EM_SETREADONLY, true, (IntPtr)0);
            }
        }

        protected virtual void OnReadOnlyChanged(System.EventArgs e)
        {
            if (readOnlyChanged != null)
                readOnlyChanged(this, e);
        }

        /// <summary>
        /// Paints one item. It draws the background and focus rectangle, gets the text and image
        /// index from one of three item shapes, draws the image at the left edge, and then draws
        /// the text with GDI in the item's font. When the control is disabled, a Control-coloured
        /// fill, a greyed image and GrayText stand in for the normal look.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (this.Enabled)
                e.DrawBackground();
            else
            {
                Brush br = new SolidBrush(SystemColors.Control);
                e.Graphics.FillRectangle(br, e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                br.Dispose();
            }

            e.DrawFocusRectangle();

            if (e.Index > -1)
            {
                object item = this.Items[e.Index];
                string itemText;
                int imageIndex = -1;
                // For a DataRowView, the text is that of its DisplayMember, as the list shows it.
                // An image is drawn only if an "ImageIndex" column exists and holds an int, so
                // DBNull means no image.
                if (item is DataRowView)
                {
                    DataRowView rowView = (DataRowView)this.Items[e.Index];
                    itemText = this.GetItemText(rowView);
                    if (rowView.DataView.Table.Columns.Contains("ImageIndex"))
                        if (rowView["ImageIndex"] is int)
                            imageIndex = (int)rowView["ImageIndex"];
                }
                else if (item is ExtendedComboBoxItem)
                {
                    ExtendedComboBoxItem em;
                    em = (ExtendedComboBoxItem)item;
                    itemText = em.ToString();
                    imageIndex = em.ImageIndex;
                }
                else
                {
                    itemText = item.ToString();
                    // Any other item may offer a public int ImageIndex property or field, found
                    // regardless of case. Without one, imageIndex stays -1 and no image is drawn.
                    PropertyInfo prop = item.GetType().GetProperty("ImageIndex", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

                    if (prop != null && prop.PropertyType == typeof(int))
                    {
                        imageIndex = (int)prop.GetValue(item, null);
                    }
                    else
                    {
                        FieldInfo field = item.GetType().GetField("ImageIndex", BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);

                        if (field != null && field.FieldType == typeof(int))
                        {
                            imageIndex = (int)field.GetValue(item);
                        }
                    }
                }

                // -1 means no image, and indices past the end of the list, or without a list, are
                // also skipped.
                if (imageIndex > -1 && imageList != null && imageIndex < imageList.Images.Count)
                {
                    if (this.Enabled)
                    {
                        imageList.Draw(e.Graphics, e.Bounds.X, e.Bounds.Y, imageIndex);
                    }
                    else
                    {
                        // The Images indexer returns a new bitmap each time, so this copy is
                        // disposed after drawing.
                        Image im = imageList.Images[imageIndex];
                        ControlPaint.DrawImageDisabled(e.Graphics, im, e.Bounds.X, e.Bounds.Y, this.BackColor);
                        im.Dispose();
                    }
                }
                // draws text

                IntPtr dc = e.Graphics.GetHdc();

                // Between GetHdc and ReleaseHdc, all drawing goes through the raw device context.
                HandleRef hdc = new HandleRef(e.Graphics, dc);

                NativeMethods.SetBkMode(hdc, 1 /* TRANSPARENT */);

                // initialize colors for the text
                COLORREF color = new COLORREF();
                if (this.Enabled)
                {
                    color.r = e.ForeColor.R;
                    color.g = e.ForeColor.G;
                    color.b = e.ForeColor.B;
                }
                else
                {
                    color.r = SystemColors.GrayText.R;
                    color.g = SystemColors.GrayText.G;
                    color.b = SystemColors.GrayText.B;
                }
                NativeMethods.SetTextColor(hdc, color);

                // Example: for bounds from x=0 to x=200 with 22-pixel-wide images, the text
                // rectangle runs from 24 to 176. It is narrowed on both sides.
                int left = e.Bounds.Left + 2;
                int right = e.Bounds.Right - 2;
                if (imageList != null)
                {
                    left += imageList.ImageSize.Width;
                    right = right - imageList.ImageSize.Width;
                }

                RECT rect = new RECT(left, e.Bounds.Top, right, e.Bounds.Bottom);

                if (item is ExtendedComboBoxItem)
                {
                    ExtendedComboBoxItem extendedComboBoxItem = (ExtendedComboBoxItem)item;
                    Font lFont;
                    if (extendedComboBoxItem.Font == null)
                        lFont = this.Font;
                    else
                        lFont = extendedComboBoxItem.Font;
                    HandleRef hObj;

                    // ToHfont creates a new GDI font that the caller owns. It is selected for
                    // DrawText, the previous font is selected back, and only then is the new font
                    // deleted, because it is no longer in use.
                    hObj = new HandleRef(lFont, lFont.ToHfont());
                    IntPtr hOld = NativeMethods.SelectObject(hdc, hObj);
                    NativeMethods.DrawText(hdc, itemText, itemText.Length, ref rect, (NativeMethods.DT_SINGLELINE | NativeMethods.DT_LEFT));
                    HandleRef hOldObj = new HandleRef(lFont, hOld);
                    NativeMethods.SelectObject(hdc, hOldObj);
                    NativeMethods.DeleteObject(hObj);
                }
                else
                {
                   NativeMethods.DrawText(hdc, itemText, itemText.Length, ref rect, (NativeMethods.DT_SINGLELINE | NativeMethods.DT_LEFT));
                }

                e.Graphics.ReleaseHdc(dc);
            }

            // Lets DrawItem subscribers run after the control's own painting.
            base.OnDrawItem(e);
        }

        #region ComboBoxItems property stuff

        private ExtendedComboBoxItemCollection extendedComboBoxItems;

        private void extendedComboBoxItems_Invalidate(object sender, EventArgs e)
        {
            // Rebuilds Items from the extended collection so the two lists stay identical; nothing
            // is rebuilt in design mode.
            if (!DesignMode)
            {
                this.Items.Clear();
                this.Items.AddRange(extendedComboBoxItems.ToArray());
            }
        }

        #endregion
    }
}
