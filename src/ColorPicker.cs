/*
 * Turns ExtendedComboBox into a drop-down list of named colours, each shown with a small swatch
 * image. The constructor fills the list with 141 consecutive KnownColor values starting at
 * Transparent, so item i holds Transparent + i as its Tag and uses swatch image i. SelectedColor
 * reads the selected item's Tag through ExtendedComboBox.SelectedValue and sets the selection
 * using the same offset. The inherited selection and text properties are hidden from the designer,
 * so SelectedColor is the selection it exposes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Summary description for ColorPicker.
	/// </summary>
	public class ColorPicker : LanteRia.Components.WindowsUI.ExtendedComboBox
	{
        [Description("The selected color.")]
		[Category("Behavior")]
		[DefaultValue(KnownColor.AliceBlue)]
        public Color SelectedColor
        {
            get
            {
                // base.SelectedValue here is ExtendedComboBox's version, which returns the
                // selected item's Tag: the boxed KnownColor put there by FillColors.
                return Color.FromKnownColor((KnownColor)base.SelectedValue);
            }
            set
            {
                // Only known colours can map to an item; a colour built from ARGB values is
                // ignored. Example: a colour whose KnownColor lies 5 past Transparent selects item
                // 5. Offsets outside the list, such as those of system colours, leave the
                // selection unchanged.
                if (value.IsKnownColor)
                {
                   KnownColor knownColor = value.ToKnownColor();
                   
                    int index = ((int)knownColor - (int)KnownColor.Transparent);
                   if (index >= 0 && index < this.Items.Count)
                       this.SelectedIndex = index;
                }
            }
        }

		#region Hidden Properties

		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Each of these properties only forwards to the base. The attributes hide it from the
		/// property grid and stop the designer from serializing it, so designer code cannot
		/// overwrite the selection or text of the filled list.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Browsable(false)]
		new public ComboBoxStyle DropDownStyle
		{set{base.DropDownStyle = value;} get{return base.DropDownStyle;}}

		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		new public object SelectedValue 
		{set{base.SelectedValue = value;} get{return base.SelectedValue;}}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new public object SelectedItem 
		{set{base.SelectedItem = value;} get{return base.SelectedItem;}}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		new public int SelectedIndex 
		{set{base.SelectedIndex = value;} get{return base.SelectedIndex;}}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new public string SelectedText 
		{set{base.SelectedText = value;} get{return base.SelectedText;}}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		new public string Text 
		{set{base.Text = value;} get{return base.Text;}}

		#endregion

		public ColorPicker()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			
            this.SuspendLayout();
			// Must run before the selection is set, because SelectedIndex 0 needs at least one
			// item.
			FillColors();
            // DropDownList keeps the user from typing a name that is not in the list.
            this.DropDownStyle = ComboBoxStyle.DropDownList;
			// Starts on the first item, Transparent.
			this.SelectedIndex = 0;
			this.ResumeLayout(false);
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}
		#endregion

		/// <summary>
		/// Draws one 22 by 16 swatch per colour into a new ImageList. Each swatch gets a matching
		/// ExtendedComboBoxItem whose Text is the colour name, whose Tag is the KnownColor and
		/// whose ImageIndex is the same loop counter, so item i always shows image i. BeginUpdate
		/// and EndUpdate stop the control repainting for each of the 141 additions.
		/// </summary>
		private void FillColors()
		{
			ImageList imageList = new ImageList();
			imageList.ColorDepth = ColorDepth.Depth24Bit;
			imageList.ImageSize = new Size(22, 16);
			this.BeginUpdate();
            SolidBrush brush = new SolidBrush(Color.Black);
			Pen pen = new Pen(brush,1f);
			
			for (int color = 0; color < 141; color++)
			{
				Bitmap bm = new Bitmap(22,16);
				Graphics graphics = Graphics.FromImage(bm);
				KnownColor knownColor = (KnownColor)((int)KnownColor.Transparent + color);
				Color c = Color.FromKnownColor(knownColor);
				SolidBrush solidBrush = new SolidBrush(c);
				// Draws a 1-pixel black outline at (2,2) sized 16 by 10, then fills the colour one
				// pixel inside it, so light colours and Transparent still show a visible border.
				graphics.DrawRectangle(pen,2,2,16,10);
                graphics.FillRectangle(solidBrush, 3, 3, 15, 9);
				solidBrush.Dispose();
				graphics.Dispose();
				imageList.Images.Add(bm);
                ExtendedComboBoxItem extendedComboBoxItem = new ExtendedComboBoxItem();
                extendedComboBoxItem.Text = c.Name;
                extendedComboBoxItem.Tag = knownColor;                
                extendedComboBoxItem.ImageIndex = color;
                this.Items.Add(extendedComboBoxItem);
			}
			// Assigning through ExtendedComboBox.ImageList also switches the control to
			// OwnerDrawFixed, which is what makes the swatches appear.
			this.ImageList = imageList;
			this.EndUpdate();
			pen.Dispose();
			brush.Dispose();
		}
	}
}
