/*
 * Checks ListViewItemComparer by assigning a new comparer as a list's ListViewItemSorter, which
 * makes the ListView sort at once, then reading the item texts in order. One list holds plain text
 * items and the others are bound to Sale objects or a DataTable, so both text comparison and
 * comparison of bound values are covered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class ListViewItemComparerTests
	{
		public class Sale
		{
			private int amount;
			public Sale(int amount) { this.amount = amount; }
			public int Amount { get { return this.amount; } }
		}

		private static string[] Texts(ListView listView)
		{
			List<string> texts = new List<string>();
			foreach (ListViewItem item in listView.Items)
			{
				texts.Add(item.Text);
			}
			return texts.ToArray();
		}

		/// <summary>
		/// Builds an unbound list with one column and one item per text, kept in the given order.
		/// </summary>
		private static ExtendedListView UnboundList(params string[] texts)
		{
			ExtendedListView listView = new ExtendedListView();
			ExtendedColumnHeader column = new ExtendedColumnHeader();
			listView.Columns.Add(column);
			foreach (string text in texts)
			{
				listView.Items.Add(text);
			}
			return listView;
		}

		[Fact]
		public void UnboundTextSortsAsTextOrAsCurrencyWhenGuessing()
		{
			ExtendedListView listView = UnboundList("$99", "$1,200.50", "$5");
			using (new Host(listView))
			{

			// Without GuessDataTypes the texts compare character by character, so "$1" comes
			// before "$5" and "$9": "$1,200.50", "$5", "$99".
			listView.ListViewItemSorter = new ListViewItemComparer(listView.Columns[0], SortOrder.Ascending);
			Assert.Equal(new[] { "$1,200.50", "$5", "$99" }, Texts(listView));

			// Currency text parses in the current culture's format.
			using (new EnglishCulture())
			{
				// GuessDataTypes is set before a new comparer is assigned; the texts then compare
				// as the amounts 5, 99 and 1200.50.
				listView.GuessDataTypes = true;
				listView.ListViewItemSorter = new ListViewItemComparer(listView.Columns[0], SortOrder.Ascending);
				Assert.Equal(new[] { "$5", "$99", "$1,200.50" }, Texts(listView));

				listView.ListViewItemSorter = new ListViewItemComparer(listView.Columns[0], SortOrder.Descending);
				Assert.Equal(new[] { "$1,200.50", "$99", "$5" }, Texts(listView));
			}
			}
		}

		[Fact]
		public void BoundValuesCompareAsValues()
		{
			ExtendedListView listView = new ExtendedListView();
			using (new Host(listView))
			{
			ExtendedColumnHeader column = new ExtendedColumnHeader();
			column.MappingName = "Amount";
			listView.Columns.Add(column);
			// Each Sale shows its Amount as item text; as numbers 9 < 10 < 100, whereas as text
			// "10" and "100" would come before "9".
			listView.DataSource = new List<Sale>(new[] { new Sale(10), new Sale(9), new Sale(100) });

			listView.ListViewItemSorter = new ListViewItemComparer(column, SortOrder.Ascending);

			Assert.Equal(new[] { "9", "10", "100" }, Texts(listView));
			}
		}

		[Fact]
		public void BoundValuesWithoutAnOrderCompareByTheTextOfTheirOwnItem()
		{
			DataTable table = new DataTable();
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Born", typeof(DateTime));
			table.Rows.Add("Ann", new DateTime(1980, 1, 2));
			table.Rows.Add("Bob", DBNull.Value);
			table.Rows.Add("Cid", new DateTime(2000, 5, 6));
			table.Rows.Add("Dora", new DateTime(1975, 9, 30));
			ExtendedListView listView = new ExtendedListView();
			using (new Host(listView))
			{
				ExtendedColumnHeader column = new ExtendedColumnHeader();
				column.MappingName = "Born";
				// The Name column comes first so each item's text is the name the asserts read,
				// while Born is the second column, the one sorted.
				listView.Columns.Add(new ExtendedColumnHeader());
				listView.Columns[0].MappingName = "Name";
				listView.Columns.Add(column);
				listView.DataSource = table;

				// DBNull has no order, so it meets a date by text, where empty text comes first.
				listView.ListViewItemSorter = new ListViewItemComparer(column, SortOrder.Ascending);
				// By date Dora 1975, Ann 1980 and Cid 2000 follow Bob's empty value; descending
				// gives the exact reverse.
				Assert.Equal(new[] { "Bob", "Dora", "Ann", "Cid" }, Texts(listView));
				listView.ListViewItemSorter = new ListViewItemComparer(column, SortOrder.Descending);
				Assert.Equal(new[] { "Cid", "Ann", "Dora", "Bob" }, Texts(listView));
			}
		}
	}
}
