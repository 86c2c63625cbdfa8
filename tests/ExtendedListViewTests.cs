/*
 * Checks ExtendedListView's binding, sorting, copying and empty-text behaviour through a subclass
 * that raises column clicks and key releases directly. The list is bound to a three-row price
 * table or to a list of Fruit objects, and Rows flattens the shown items into one string, so a
 * whole binding or sort is checked with one comparison. Each test shows the list on a Host form
 * before asserting.
 */
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class ExtendedListViewTests
	{
		public class Fruit
		{
			private int id;
			private string name;
			private int imageIndex;
			public Fruit(int id, string name, int imageIndex) { this.id = id; this.name = name; this.imageIndex = imageIndex; }
			public int Id { get { return this.id; } }
			public string Name { get { return this.name; } }
			public int ImageIndex { get { return this.imageIndex; } }
		}

		/// <summary>
		/// Exposes the protected OnColumnClick and OnKeyUp so a test can act as a user would,
		/// without mouse or keyboard input.
		/// </summary>
		private class ClickableListView : ExtendedListView
		{
			public void ClickColumn(int column)
			{
				this.OnColumnClick(new ColumnClickEventArgs(column));
			}

			public void Press(Keys keys)
			{
				this.OnKeyUp(new KeyEventArgs(keys));
			}
		}

		/// <summary>
		/// Writes each sub-item's text followed by a comma, then the item's ImageIndex and a
		/// semicolon; the Pear row with no image gives "Pear,2.50,-1;".
		/// </summary>
		private static string Rows(ListView listView)
		{
			string rows = "";
			foreach (ListViewItem item in listView.Items)
			{
				foreach (ListViewItem.ListViewSubItem subItem in item.SubItems)
				{
					rows += subItem.Text + ",";
				}
				rows += item.ImageIndex + ";";
			}
			return rows;
		}

		/// <summary>
		/// The prices 2.5, 10 and 9 sort as 2.5, 9, 10 by value but as "10.00", "2.50", "9.00" by
		/// text, so the resulting row order shows which comparison ran.
		/// </summary>
		private static DataTable Prices()
		{
			DataTable table = new DataTable("Prices");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Price", typeof(decimal));
			table.Rows.Add("Pear", 2.5m);
			table.Rows.Add("Apple", 10m);
			table.Rows.Add("Fig", 9m);
			return table;
		}

		private static ClickableListView WithColumns()
		{
			ClickableListView listView = new ClickableListView();
			ExtendedColumnHeader name = new ExtendedColumnHeader();
			name.MappingName = "Name";
			ExtendedColumnHeader price = new ExtendedColumnHeader();
			price.MappingName = "Price";
			price.Format = "N2";
			listView.Columns.Add(name);
			listView.Columns.Add(price);
			return listView;
		}

		[Fact]
		public void BindsItsColumnsAndSortsOnColumnClicks()
		{
			using (new EnglishCulture())
			{
				ClickableListView listView = WithColumns();
				using (new Host(listView))
				{
					int changes = 0;
					listView.DataSourceChanged += delegate { changes++; };
					listView.DataSource = Prices();
					Assert.Equal("Pear,2.50,-1;Apple,10.00,-1;Fig,9.00,-1;", Rows(listView));
					Assert.Equal(2, ((ListView)listView).Columns.Count);

					// The Price column compares decimals, so 2.5 < 9 < 10 gives Pear, Fig, Apple,
					// where text order would have put Apple's "10.00" first.
					listView.ClickColumn(1);
					Assert.Equal("Pear,2.50,-1;Fig,9.00,-1;Apple,10.00,-1;", Rows(listView));
					Assert.Equal(SortOrder.Ascending, listView.SortOrder);
					listView.ClickColumn(1);
					Assert.Equal("Apple,10.00,-1;Fig,9.00,-1;Pear,2.50,-1;", Rows(listView));
					// Clicking another column starts again at ascending on that column; Apple,
					// Fig, Pear by name happens to match the previous descending price order.
					listView.ClickColumn(0);
					Assert.Equal(SortOrder.Ascending, listView.SortOrder);
					Assert.Equal(0, listView.SortColumn);
					Assert.Equal("Apple,10.00,-1;Fig,9.00,-1;Pear,2.50,-1;", Rows(listView));

					listView.DataSource = null;
					Assert.Equal(1, changes);
					Assert.Equal("", listView.DataMember);
				}
			}
		}

		[Fact]
		public void SortPropertiesAndCustomSortDecideTheSorter()
		{
			ClickableListView listView = WithColumns();
			using (new Host(listView))
			{
				listView.DataSource = Prices();
				// Setting SortColumn alone installs no sorter; once SortOrder is set the names
				// sort descending, giving Pear, Fig, Apple.
				listView.SortColumn = 0;
				Assert.Null(listView.ListViewItemSorter);
				listView.SortOrder = SortOrder.Descending;
				Assert.Equal("Pear,2.50,-1;Fig,9.00,-1;Apple,10.00,-1;", Rows(listView));

				// With CustomSort on, a column click still records SortColumn but leaves
				// ListViewItemSorter as the test set it, null.
				listView.CustomSort = true;
				listView.ListViewItemSorter = null;
				listView.ClickColumn(1);
				Assert.Null(listView.ListViewItemSorter);
				Assert.Equal(1, listView.SortColumn);
			}
		}

		[Fact]
		public void GeneratedColumnsLeaveOutTheValueAndImageMembers()
		{
			ClickableListView listView = new ClickableListView();
			listView.AutoGenerateColumns = true;
			listView.ValueMember = "Id";
			using (new Host(listView))
			{
				// With ValueMember set to Id and AutoGenerateColumns on, only Name becomes a
				// column; Id comes back through SelectedValue, 8 for Lime, and the items' image
				// indices are the ImageIndex values 0 and 1.
				listView.DataSource = new BindingList<Fruit>(new[] { new Fruit(7, "Kiwi", 0), new Fruit(8, "Lime", 1) });

				Assert.Single(listView.Columns);
				Assert.Equal("Name", listView.Columns[0].MappingName);
				Assert.Equal("Kiwi,0;Lime,1;", Rows(listView));
				listView.Items[1].Selected = true;
				Assert.Equal(8, listView.SelectedValue);
			}
		}

		[Fact]
		public void WithoutColumnsTheRowsAreBoundWithoutText()
		{
			ClickableListView listView = new ClickableListView();
			using (new Host(listView))
			{
				listView.DataSource = Prices();
				Assert.Equal(3, listView.Items.Count);
			}
		}

		[Fact]
		public void ResetsAndMetadataChangesRebind()
		{
			DataTable table = Prices();
			ClickableListView listView = WithColumns();
			using (new Host(listView))
			{
				listView.DataSource = table;
				table.Rows.Add("Date", 4m);
				Assert.Equal(4, listView.Items.Count);
				// Adding and then removing a column changes the table's schema between edits; the
				// edit to row 0 must still reach the first item's text.
				table.Columns.Add("Note", typeof(string));
				table.Rows[0]["Name"] = "Plum";
				table.Columns.Remove("Note");
				Assert.Equal("Plum", listView.Items[0].Text);
			}
		}

		[Fact]
		public void CopiesTheSelectedRowsAsTabSeparatedLines()
		{
			using (new EnglishCulture())
			{
				ClickableListView listView = WithColumns();
				using (new Host(listView))
				{
					listView.DataSource = Prices();
					listView.Items[0].Selected = true;
					listView.Items[2].Selected = true;

					// Ctrl+C goes through OnKeyUp; the expected text joins the formatted cells
					// with tabs and the rows with CRLF, without a line break after the last row,
					// and leaves out the unselected Apple row.
					listView.Press(Keys.Control | Keys.C);

					Assert.Equal("Pear\t2.50\r\nFig\t9.00", Clipboard.GetText());
				}
			}
		}

		[Fact]
		public void EmptyTextShowsOnlyWhileThereAreNoRowsEvenOnceEveryRowIsDeletedAndColumnsCanFitTheirContents()
		{
			ClickableListView listView = WithColumns();
			listView.EmptyText = "Nothing here";
			using (new Host(listView))
			{
				Label label = (Label)listView.Controls[0];
				Assert.True(label.Visible);
				Assert.Equal("Nothing here", label.Text);

				listView.DataSource = Prices();
				listView.Refresh();
				Assert.False(label.Visible);

				// Narrowing the first column to 5 pixels and then turning AutoSizeColumns on must
				// widen it to fit the names.
				listView.Columns[0].Width = 5;
				listView.AutoSizeColumns = true;
				Assert.True(listView.Columns[0].Width > 5);

				// Select() returns a separate array of rows, so deleting rows inside the loop does
				// not change the collection being enumerated.
				foreach (DataRow row in ((DataTable)listView.DataSource).Select())
				{
					row.Delete();
				}
				listView.Refresh();
				Assert.Empty(listView.Items);
				Assert.True(label.Visible);
			}
		}
	}
}
