/*
 * Tests ExtendedComboBox and ColorPicker. The DrawnComboBox subclass drives protected members:
 * Type raises a key press and reports whether it was handled, and Draw paints one item into a 150
 * by 16 bitmap. RedSquare supplies a one-image list, and HasImage looks for red inside the image
 * area, so image drawing can be checked by pixels. Text drawing is compared with Host.Dark over
 * the area to the right of the image. Further tests cover ReadOnly, auto-complete, SelectedValue
 * for tagged and bound items, and the colour list.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class ExtendedComboBoxTests
	{
		private class DrawnComboBox : ExtendedComboBox
		{
			/// <summary>
			/// Calls OnKeyPress as typing would and returns Handled, which tells whether the box
			/// took the key.
			/// </summary>
			public bool Type(char key)
			{
				KeyPressEventArgs e = new KeyPressEventArgs(key);
				this.OnKeyPress(e);
				return e.Handled;
			}

			public Bitmap Draw(int index)
			{
				Bitmap bitmap = new Bitmap(150, 16);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					// Paints the given item over the whole bitmap in black on white with no state,
					// the same way on every call, so bitmaps can be compared.
					this.OnDrawItem(new DrawItemEventArgs(graphics, this.Font, new Rectangle(0, 0, 150, 16), index, DrawItemState.None, Color.Black, Color.White));
				}
				return bitmap;
			}
		}

		public class Fruit
		{
			private int imageIndex;
			public Fruit(int imageIndex) { this.imageIndex = imageIndex; }
			public int ImageIndex { get { return this.imageIndex; } }
			/// <summary>
			/// Every Fruit has the same text, so only the image index tells the items apart.
			/// </summary>
			public override string ToString() { return "Fruit"; }
		}

		private static ImageList RedSquare()
		{
			Bitmap red = new Bitmap(16, 16);
			using (Graphics graphics = Graphics.FromImage(red))
			{
				graphics.Clear(Color.Red);
			}
			ImageList images = new ImageList();
			images.Images.Add(red);
			return images;
		}

		private static bool HasImage(Bitmap item)
		{
			// Pixel (8, 8) lies inside a 16-pixel image at the left edge. A strongly red pixel
			// there means the square was drawn.
			return item.GetPixel(8, 8).R > 200 && item.GetPixel(8, 8).G < 50;
		}

		[Fact]
		public void ImageListSwitchesToOwnerDrawingOfImagesAndFonts()
		{
			DrawnComboBox comboBox = new DrawnComboBox();
			using (new Host(comboBox))
			{
				ExtendedComboBoxItem withImage = new ExtendedComboBoxItem();
				withImage.Text = "Apple";
				withImage.ImageIndex = 0;
				ExtendedComboBoxItem plain = new ExtendedComboBoxItem();
				plain.Text = "Apple";
				ExtendedComboBoxItem bold = new ExtendedComboBoxItem();
				bold.Text = "Apple";
				bold.Font = new Font(comboBox.Font, FontStyle.Bold);
				// Adding extended items also adds them, in order, to Items.
				comboBox.ExtendedComboBoxItems.Add(withImage);
				comboBox.ExtendedComboBoxItems.Add(plain);
				comboBox.ExtendedComboBoxItems.Add(bold);
				Assert.Equal(3, comboBox.Items.Count);
				Assert.Same(bold, comboBox.Items[2]);
				// Owner drawing for the fonts alone draws no image.
				comboBox.DrawMode = DrawMode.OwnerDrawFixed;
				Assert.False(HasImage(comboBox.Draw(0)));

				// Setting an image list leaves owner drawing fixed when read through the ComboBox
				// type.
				comboBox.ImageList = RedSquare();
				Assert.Equal(DrawMode.OwnerDrawFixed, ((ComboBox)comboBox).DrawMode);

				Bitmap first = comboBox.Draw(0);
				Bitmap second = comboBox.Draw(1);
				// Text starts after the 16-pixel image, so the area from x 18 is checked for drawn
				// text.
				Rectangle text = new Rectangle(18, 0, 100, 16);
				Assert.True(HasImage(first));
				// The first item has ImageIndex 0 and shows the square; the plain item has none.
				Assert.False(HasImage(second));
				Assert.True(Host.Dark(first, text) > 0);
				// The bold item darkens more of the text area than the plain item with the same
				// text.
				Assert.True(Host.Dark(comboBox.Draw(2), text) > Host.Dark(second, text));
			}
		}

		[Fact]
		public void BoundRowsAndObjectsGiveTheirImageIndex()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("ImageIndex", typeof(int));
			table.Rows.Add("Apple", 1, 0);
			// DBNull in Pear's image column gives no image, while Apple's 0 selects the square.
			table.Rows.Add("Pear", 2, System.DBNull.Value);
			DrawnComboBox rows = new DrawnComboBox();
			DrawnComboBox objects = new DrawnComboBox();
			DrawnComboBox texts = new DrawnComboBox();
			objects.Top = 30;
			texts.Top = 60;
			using (new Host(rows, objects, texts))
			{
				rows.DisplayMember = "Name";
				rows.DataSource = table;
				rows.ImageList = RedSquare();
				Assert.True(HasImage(rows.Draw(0)));
				Assert.False(HasImage(rows.Draw(1)));
				// A row shows the text of its DisplayMember.
				texts.Items.Add("Apple");
				texts.ImageList = RedSquare();
				Rectangle text = new Rectangle(18, 0, 100, 16);
				// Equal darkness means the bound row draws the same text as the plain "Apple"
				// item.
				Assert.Equal(Host.Dark(texts.Draw(0), text), Host.Dark(rows.Draw(0), text));

				// Plain objects give their ImageIndex property: 0 draws the square and -1 draws
				// none.
				objects.Items.Add(new Fruit(0));
				objects.Items.Add(new Fruit(-1));
				objects.ImageList = RedSquare();
				Assert.True(HasImage(objects.Draw(0)));
				Assert.False(HasImage(objects.Draw(1)));
			}
		}

		[Fact]
		public void ReadOnlyDisablesTheListAndTellsOfTheChange()
		{
			ExtendedComboBox comboBox = new ExtendedComboBox();
			int changes = 0;
			comboBox.ReadOnlyChanged += delegate { changes++; };
			// Before hosting, setting ReadOnly raises no ReadOnlyChanged, yet the box is disabled
			// once hosted. The two hosted changes raise it twice.
			comboBox.ReadOnly = true;
			Assert.Equal(0, changes);
			using (new Host(comboBox))
			{
				Assert.False(comboBox.Enabled);
				comboBox.ReadOnly = false;
				Assert.True(comboBox.Enabled);
				comboBox.ReadOnly = true;
				Assert.False(comboBox.Enabled);
				Assert.Equal(2, changes);
			}
		}

		[Fact]
		public void AutoCompleteFinishesTypedTextFromTheList()
		{
			DrawnComboBox comboBox = new DrawnComboBox();
			comboBox.Items.AddRange(new object[] { "Apple", "Apricot", "Banana" });
			comboBox.IsAutoComplete = true;
			using (new Host(comboBox))
			{
				// 'a' is handled and completes to the first match "Apple", selecting the 4
				// completed letters after the 1 typed.
				Assert.True(comboBox.Type('a'));
				Assert.Equal("Apple", comboBox.Text);
				Assert.Equal(1, comboBox.SelectionStart);
				Assert.Equal(4, comboBox.SelectionLength);
				comboBox.Type('p');
				// After "ap", 'r' narrows the match to "Apricot" with 3 letters typed. 'z' then
				// matches nothing and is not handled.
				Assert.True(comboBox.Type('r'));
				Assert.Equal("Apricot", comboBox.Text);
				Assert.Equal(3, comboBox.SelectionStart);
				Assert.False(comboBox.Type('z'));
			}
		}

		[Fact]
		public void BoundAutoCompleteReadsTheTextThatTheBoxHolds()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add("Ann");
			table.Rows.Add("Bob");
			DrawnComboBox comboBox = new DrawnComboBox();
			comboBox.IsAutoComplete = true;
			comboBox.DisplayMember = "Name";
			using (new Host(comboBox))
			{
				comboBox.DataSource = table;
				// A bound box matches on the displayed Name text, so "Bo" completes to "Bob".
				comboBox.Type('B');
				Assert.True(comboBox.Type('o'));
				Assert.Equal("Bob", comboBox.Text);
				Assert.Equal(2, comboBox.SelectionStart);
			}
		}

		[Fact]
		public void SelectedValueIsTheTagOfAnExtendedItemOrTheBoundValue()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Id", typeof(int));
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add(1, "Apple");
			table.Rows.Add(2, "Pear");
			ExtendedComboBox items = new ExtendedComboBox();
			ExtendedComboBox bound = new ExtendedComboBox();
			bound.Top = 30;
			using (new Host(items, bound))
			{
				object red = "red";
				ExtendedComboBoxItem first = new ExtendedComboBoxItem();
				first.Text = "Red";
				first.Tag = red;
				ExtendedComboBoxItem second = new ExtendedComboBoxItem();
				second.Text = "Blue";
				second.Tag = "blue";
				items.ExtendedComboBoxItems.Add(second);
				items.ExtendedComboBoxItems.Add(first);
				// Red was added second, so it is found by its Tag rather than by position.
				items.SelectedValue = red;
				Assert.Same(first, items.SelectedItem);
				// SelectedValue returns the very Tag object.
				Assert.Same(red, items.SelectedValue);
				second.Tag = KnownColor.Blue;
				// A Tag changed after adding is used at selection time. Two boxed KnownColor.Blue
				// values are distinct objects, so the match must be by equality.
				items.SelectedValue = KnownColor.Blue;
				Assert.Same(second, items.SelectedItem);

				bound.DisplayMember = "Name";
				bound.ValueMember = "Id";
				bound.DataSource = table;
				int textChanges = 0;
				bound.TextChanged += delegate { textChanges++; };
				// With ValueMember "Id", a value of 2 selects Pear and changes the text.
				bound.SelectedValue = 2;
				Assert.Equal(2, bound.SelectedValue);
				Assert.True(textChanges > 0);
			}
		}

		[Fact]
		public void ColorPickerListsTheNamedColoursAndSelectsAnyOfThem()
		{
			ColorPicker picker = new ColorPicker();
			using (new Host(picker))
			{
				// The picker holds 141 named colours, each with its own image, and starts on
				// Transparent.
				Assert.Equal(141, picker.Items.Count);
				Assert.Equal(141, picker.ImageList.Images.Count);
				Assert.Equal(Color.Transparent, picker.SelectedColor);

				picker.SelectedColor = Color.Red;
				Assert.Equal(Color.Red, picker.SelectedColor);
				Assert.Equal("Red", picker.SelectedItem.ToString());
				// A colour that is not in the list leaves the selection on Red.
				picker.SelectedColor = Color.FromArgb(1, 2, 3);
				Assert.Equal(Color.Red, picker.SelectedColor);

				picker.SelectedColor = Color.Transparent;
				Assert.Equal(Color.Transparent, picker.SelectedColor);
			}
		}
	}
}
