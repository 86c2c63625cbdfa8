/*
 * One item of an ExtendedComboBox: its text, an optional image index into the combo box's
 * ImageList (-1 for none), an optional font of its own and a Tag that ExtendedComboBox.SelectedValue
 * returns. The text is what the list shows.
 */
using System.ComponentModel;
using System.Drawing;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// An item of an <see cref="LanteRia.Components.WindowsUI.ExtendedComboBox" />.
	/// </summary>
	public class ExtendedComboBoxItem
	{
		private string text = string.Empty;
		private object tag;
		private int imageIndex = -1;
		private Font font;

		/// <summary>
		/// Gets or sets the text shown for the item.
		/// </summary>
		[DefaultValue("")]
		public string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				this.text = value;
			}
		}

		/// <summary>
		/// Gets or sets the value of the item.
		/// </summary>
		[DefaultValue(null)]
		public object Tag
		{
			get
			{
				return this.tag;
			}
			set
			{
				this.tag = value;
			}
		}

		/// <summary>
		/// Gets or sets the index of the item's image in the combo box's ImageList; -1 shows none.
		/// </summary>
		[DefaultValue(-1)]
		public int ImageIndex
		{
			get
			{
				return this.imageIndex;
			}
			set
			{
				this.imageIndex = value;
			}
		}

		/// <summary>
		/// Gets or sets the font of the item; null uses the combo box's font.
		/// </summary>
		[DefaultValue(null)]
		public Font Font
		{
			get
			{
				return this.font;
			}
			set
			{
				this.font = value;
			}
		}

		public override string ToString()
		{
			return this.text;
		}
	}
}
