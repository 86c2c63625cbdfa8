/*
 * Tests of the data-bound controls: the extended grid image column's drawing, alignment and
 * height, ExtendedDateTimePicker's handling of DBNull on its own and when bound to a nullable
 * column, and ExtendedDataTable as a binding source. Drawn results are checked by sampling pixels
 * of a snapshot of the shown control.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class DataControlsTests
	{
		/// <summary>
		/// Asks the column for the row height, as a grid's layout does.
		/// </summary>
		private class MeasuredImageColumn : ExtendedDataGridImageColumn
		{
			/// <summary>
			/// Exposes the protected GetMinimumHeight so the tests can call it.
			/// </summary>
			public int MinimumHeight()
			{
				return this.GetMinimumHeight();
			}
		}

		private class PaintedPanel : Panel
		{
			/// <summary>
			/// Calls OnPaint directly, so the paint handling runs at once without a paint message.
			/// </summary>
			public void PaintNow()
			{
				using (Graphics graphics = this.CreateGraphics())
				{
					this.OnPaint(new PaintEventArgs(graphics, this.ClientRectangle));
				}
			}
		}

		private static Bitmap Solid(Color color, int size)
		{
			Bitmap bitmap = new Bitmap(size, size);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(color);
			}
			return bitmap;
		}

		private static bool IsRed(Color color)
		{
			// Allows a tolerance, so a red pixel counts even when drawing alters it slightly.
			return color.R > 200 && color.G < 60 && color.B < 60;
		}

		/// <summary>
		/// A grid whose extended table style shows the Icon column of the table's rows through an
		/// image column; the table is in its Tag, to bind once the grid is shown.
		/// </summary>
		private static DataGrid ImageGrid(ImageList images, int width, out ExtendedDataGridImageColumn column, params object[] icons)
		{
			DataTable table = new DataTable("Items");
			table.Columns.Add("Icon", typeof(int));
			foreach (object icon in icons)
			{
				table.Rows.Add(icon);
			}
			ExtendedDataGridTableStyle style = new ExtendedDataGridTableStyle();
			style.MappingName = "Items";
			column = new ExtendedDataGridImageColumn();
			column.MappingName = "Icon";
			column.Width = width;
			column.ImageList = images;
			style.GridColumnStyles.Add(column);
			DataGrid grid = new DataGrid();
			grid.Size = new Size(200, 150);
			grid.TableStyles.Add(style);
			grid.Tag = table;
			return grid;
		}

		[Theory]
		[InlineData(HorizontalAlignment.Left)]
		[InlineData(HorizontalAlignment.Center)]
		[InlineData(HorizontalAlignment.Right)]
		public void TheImageColumnDrawsItsImagesReadOnly(HorizontalAlignment alignment)
		{
			ImageList images = new ImageList();
			images.ImageSize = new Size(16, 16);
			images.Images.Add(Solid(Color.Red, 16));
			images.Images.Add(Solid(Color.Blue, 16));
			ExtendedDataGridImageColumn column;
			// Indices 1, 5, DBNull and -1 against two images: red at 0, blue at 1.
			DataGrid grid = ImageGrid(images, 60, out column, 1, 5, DBNull.Value, -1);
			column.Alignment = alignment;
			// Set to false only to check that the column reports read-only anyway.
			column.ReadOnly = false;
			using (new Host(grid))
			{
				grid.DataSource = grid.Tag;
				Bitmap drawn = Host.Snapshot(grid);
				Rectangle blue = grid.GetCellBounds(0, 0);
				Rectangle pastTheList = grid.GetCellBounds(1, 0);
				Rectangle none = grid.GetCellBounds(2, 0);
				// Centre of a 16-pixel image in the 60-pixel column: 8 when left aligned, (60 -
				// 16) / 2 + 8 = 30 centred, 60 - 8 = 52 right aligned.
				int x = alignment == HorizontalAlignment.Left ? 8 : alignment == HorizontalAlignment.Center ? 30 : 52;

				Assert.True(column.ReadOnly);
				Assert.Equal(SystemColors.Highlight, column.DataGridTableStyle.SelectionBackColor);
				Assert.Equal(Color.Blue.ToArgb(), drawn.GetPixel(blue.X + x, blue.Y + 8).ToArgb());
				// Index 5 is past the two images, and the test expects it, like -1 below, to draw
				// the first image, red; DBNull draws nothing and leaves white.
				Assert.True(IsRed(drawn.GetPixel(pastTheList.X + x, pastTheList.Y + 8)));
				Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(none.X + x, none.Y + 8).ToArgb());
				Assert.True(IsRed(drawn.GetPixel(grid.GetCellBounds(3, 0).X + x, grid.GetCellBounds(3, 0).Y + 8)));
				// Half a column from the image centre: 38, 0 or 22, each outside the image, which
				// the white pixel shows.
				Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(blue.X + (x + 30) % 60, blue.Y + 8).ToArgb());
			}
		}

		[Fact]
		public void TheImageColumnScalesALargeImageIntoTheCell()
		{
			ImageList images = new ImageList();
			images.ImageSize = new Size(64, 64);
			images.Images.Add(Solid(Color.Red, 64));
			ExtendedDataGridImageColumn column;
			DataGrid grid = ImageGrid(images, 30, out column, 0);
			MeasuredImageColumn measured = new MeasuredImageColumn();
			// Two pixels with no image list, the 64-pixel image height plus 2 with one.
			Assert.Equal(2, measured.MinimumHeight());
			measured.ImageList = images;
			Assert.Equal(66, measured.MinimumHeight());
			using (new Host(grid))
			{
				grid.DataSource = grid.Tag;
				Bitmap drawn = Host.Snapshot(grid);
				Rectangle cell = grid.GetCellBounds(0, 0);

				// A square image in a wide cell fills the cell's height, keeping its shape.
				Assert.True(cell.Height + 4 < cell.Width);
				Assert.True(IsRed(drawn.GetPixel(cell.X + 2, cell.Y + 2)));
				Assert.True(IsRed(drawn.GetPixel(cell.X + cell.Height - 3, cell.Bottom - 3)));
				// Just past a square of the cell's height drawn from the left edge, so white here
				// shows the image was not stretched to the cell's width.
				Assert.Equal(Color.White.ToArgb(), drawn.GetPixel(cell.X + cell.Height + 2, cell.Y + 2).ToArgb());
			}
		}

		[Fact]
		public void TheDateTimePickerShowsNoValueForDBNullAndKeepsItsFormat()
		{
			ExtendedDateTimePicker picker = new ExtendedDateTimePicker();
			picker.ShowCheckBox = true;
			picker.Format = DateTimePickerFormat.Custom;
			picker.CustomFormat = "yyyy-MM-dd";
			int changes = 0;
			picker.CheckedChanged += delegate { changes++; };
			using (new Host(picker))
			{
				// The picker starts checked, so DBNull, the date, false and true below each flip
				// Checked once, the four raises counted at the end; setting Value adds none.
				picker.DBValue = DBNull.Value;
				Assert.False(picker.Checked);
				Assert.Equal(DBNull.Value, picker.DBValue);
				// A single space is what an unchecked picker shows, while CustomFormat still reads
				// the format set above.
				Assert.Equal(" ", picker.Text);
				Assert.Equal("yyyy-MM-dd", picker.CustomFormat);

				picker.DBValue = new DateTime(2001, 2, 3);
				Assert.True(picker.Checked);
				Assert.Equal("2001-02-03", picker.Text);
				Assert.Equal(new DateTime(2001, 2, 3), picker.DBValue);

				picker.Checked = false;
				Assert.Equal(" ", picker.Text);
				picker.Value = new DateTime(2002, 3, 4);
				picker.Checked = true;
				Assert.Equal("2002-03-04", picker.Text);
				Assert.Equal(4, changes);
			}

			// A picker taken off a parent that has not painted yet leaves it able to paint.
			PaintedPanel panel = new PaintedPanel();
			ExtendedDateTimePicker moved = new ExtendedDateTimePicker();
			panel.Controls.Add(moved);
			panel.Controls.Remove(moved);
			panel.PaintNow();
		}

		[Fact]
		public void ABoundDateTimePickerFollowsTheRecordsOfANullableColumn()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Born", typeof(DateTime));
			table.Rows.Add(new DateTime(1980, 1, 2));
			table.Rows.Add(DBNull.Value);
			ExtendedDateTimePicker picker = new ExtendedDateTimePicker();
			picker.ShowCheckBox = true;
			picker.Format = DateTimePickerFormat.Custom;
			picker.CustomFormat = "yyyy-MM-dd";
			using (Host host = new Host(picker))
			{
				picker.DataBindings.Add("DBValue", table, "Born");
				// The form's binding context gives the currency manager whose Position chooses the
				// record the picker shows.
				CurrencyManager manager = (CurrencyManager)host.Form.BindingContext[table];

				manager.Position = 1;
				Assert.Equal(" ", picker.Text);
				manager.Position = 0;
				Assert.Equal("1980-01-02", picker.Text);
				// Passing through the null record and back must leave the date in place, and the
				// assert after shows the null record was not written with a date.
				manager.Position = 1;
				manager.Position = 0;
				Assert.Equal("1980-01-02", picker.Text);
				Assert.Equal(DBNull.Value, table.Rows[1]["Born"]);
			}
		}

		[Fact]
		public void ExtendedDataTableIsANamedTableToBindTo()
		{
			// The name given to the constructor becomes TableName.
			ExtendedDataTable table = new ExtendedDataTable("People");
			table.Columns.Add("Name", typeof(string));
			table.Rows.Add("Ann");
			table.Rows.Add("Bob");
			ListBox list = new ListBox();
			list.DisplayMember = "Name";
			using (new Host(list))
			{
				list.DataSource = table;
				Assert.Equal("People", table.TableName);
				Assert.Equal(2, list.Items.Count);
				Assert.Equal("Bob", list.GetItemText(list.Items[1]));
			}
			table.Dispose();
		}
	}
}
