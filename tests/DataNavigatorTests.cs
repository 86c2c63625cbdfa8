/*
 * Tests a DataNavigator bound to the CurrencyManager that a hosted form's BindingContext gives for
 * a table of People rows. Each test clicks ThemedButton children found by name and checks the
 * manager's Position and Count, the buttons' Enabled states, the total label and the NumberBox.
 * People builds each table and Button casts a named child, so every test depends on these child
 * names. The last test leaves the navigator unhosted and checks that ReadOnly takes the add and
 * delete buttons away and fixes the width.
 */
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class DataNavigatorTests
	{
		/// <summary>
		/// Builds a one-column table whose rows read "Person 0" up to "Person count-1". A count of
		/// 0 gives an empty table, which the delete test uses.
		/// </summary>
		private static DataTable People(int count)
		{
			DataTable table = new DataTable("People");
			table.Columns.Add("Name", typeof(string));
			for (int i = 0; i < count; i++)
			{
				table.Rows.Add("Person " + i);
			}
			return table;
		}

		/// <summary>
		/// A name with no matching child casts to null here rather than failing. A child of another
		/// type throws InvalidCastException.
		/// </summary>
		private static ThemedButton Button(DataNavigator navigator, string name)
		{
			return (ThemedButton)Host.Child(navigator, name);
		}

		[Fact]
		public void ButtonsMoveThePositionAndFollowIt()
		{
			DataNavigator navigator = new DataNavigator();
			using (Host host = new Host(navigator))
			{
				// Indexing BindingContext with a list gives the form's manager for it, which
				// starts at Position 0 on a non-empty list.
				CurrencyManager manager = (CurrencyManager)host.Form.BindingContext[People(3)];
				navigator.CurrencyManager = manager;

				Assert.NotNull(Button(navigator, "nextRecordThemedButton").Image);
				// The label puts "of " before the row count, so three rows give "of 3".
				Assert.Equal("of 3", Host.Child(navigator, "totalRecordsLabel").Text);

				// Next moves from 0 to 1, which leaves the first record, so First becomes enabled.
				Button(navigator, "nextRecordThemedButton").PerformClick();
				Assert.Equal(1, manager.Position);
				Assert.True(Button(navigator, "firstRecordThemedButton").Enabled);

				// Last moves to index 2, the final one of three rows. That disables Next and Last,
				// and the box shows the one-based number 3.
				Button(navigator, "lastRecordThemedButton").PerformClick();
				Assert.Equal(2, manager.Position);
				Assert.False(Button(navigator, "nextRecordThemedButton").Enabled);
				Assert.False(Button(navigator, "lastRecordThemedButton").Enabled);
				Assert.Equal(3m, ((NumberBox)Host.Child(navigator, "currentRecordNumberBox")).Value);

				// First returns to index 0, where Previous is disabled.
				Button(navigator, "firstRecordThemedButton").PerformClick();
				Assert.Equal(0, manager.Position);
				Assert.False(Button(navigator, "previousRecordThemedButton").Enabled);
			}
		}

		[Fact]
		public void AnotherManagerShowsItsPositionAndAnEmptyListDeletesNothing()
		{
			DataNavigator navigator = new DataNavigator();
			using (Host host = new Host(navigator))
			{
				navigator.CurrencyManager = (CurrencyManager)host.Form.BindingContext[People(3)];
				CurrencyManager twelve = (CurrencyManager)host.Form.BindingContext[People(12)];
				// Position 10 is set before the manager is handed over, so the navigator must read
				// it from the new manager: index 10 shows as "11".
				twelve.Position = 10;
				navigator.CurrencyManager = twelve;
				Assert.Equal("11", Host.Child(navigator, "currentRecordNumberBox").Text);

				// On an empty table Delete must neither throw nor remove anything, so the count
				// stays 0.
				DataTable empty = People(0);
				navigator.CurrencyManager = (CurrencyManager)host.Form.BindingContext[empty];
				Button(navigator, "deleteRecordThemedButton").PerformClick();
				Assert.Equal(0, empty.Rows.Count);
			}
		}

		[Fact]
		public void TheNumberBoxMovesOnLeavingWithinTheList()
		{
			DataNavigator navigator = new DataNavigator();
			TextBox other = new TextBox();
			// The TextBox gives focus somewhere to go, because the number box acts only when it is
			// left.
			using (Host host = new Host(navigator, other))
			{
				CurrencyManager manager = (CurrencyManager)host.Form.BindingContext[People(12)];
				navigator.CurrencyManager = manager;
				NumberBox box = (NumberBox)Host.Child(navigator, "currentRecordNumberBox");

				box.Focus();
				// Typing "7" and leaving the box sets Position to 6, the zero-based index of
				// record 7.
				box.Text = "7";
				other.Focus();
				Assert.Equal(6, manager.Position);

				box.Focus();
				// 99 is past the 12 rows, so leaving ends on the last index 11 and the box is
				// rewritten to "12".
				box.Text = "99";
				other.Focus();
				Assert.Equal(11, manager.Position);
				Assert.Equal("12", box.Text);
			}
		}

		[Fact]
		public void BeforeEventsCanCancelAndAddAndDeleteUpdateTheTotal()
		{
			DataNavigator navigator = new DataNavigator();
			using (Host host = new Host(navigator))
			{
				DataTable table = People(9);
				CurrencyManager manager = (CurrencyManager)host.Form.BindingContext[table];
				navigator.CurrencyManager = manager;
				// Each Before handler copies this flag into Cancel, so while it is true every
				// navigate, add and delete click is refused.
				bool cancel = true;
				int added = 0;
				int deleted = 0;
				navigator.BeforeRecordNavigate += delegate(object sender, CancelEventArgs e) { e.Cancel = cancel; };
				navigator.BeforeRecordAdded += delegate(object sender, CancelEventArgs e) { e.Cancel = cancel; };
				navigator.BeforeRecordDeleted += delegate(object sender, CancelEventArgs e) { e.Cancel = cancel; };
				navigator.AfterRecordAdded += delegate { added++; };
				navigator.AfterRecordDeleted += delegate { deleted++; };

				// With all three refused, Position stays 0, Count stays 9 and neither After event
				// fires.
				Button(navigator, "lastRecordThemedButton").PerformClick();
				Button(navigator, "newRecordThemedButton").PerformClick();
				Button(navigator, "deleteRecordThemedButton").PerformClick();
				Assert.Equal(0, manager.Position);
				Assert.Equal(9, manager.Count);
				Assert.Equal(0, added + deleted);

				cancel = false;
				// Once allowed, New adds a tenth row and moves to its index 9. The label then
				// reads "of 10" and the box reads "10".
				Button(navigator, "newRecordThemedButton").PerformClick();
				Assert.Equal(10, manager.Count);
				Assert.Equal(9, manager.Position);
				Assert.Equal("of 10", Host.Child(navigator, "totalRecordsLabel").Text);
				Assert.Equal("10", Host.Child(navigator, "currentRecordNumberBox").Text);
				Assert.Equal(1, added);

				// EndCurrentEdit commits the pending new row before navigating. Deleting at index
				// 0 then removes "Person 0", which leaves 9 rows starting at "Person 1".
				manager.EndCurrentEdit();
				Button(navigator, "firstRecordThemedButton").PerformClick();
				Button(navigator, "deleteRecordThemedButton").PerformClick();
				Assert.Equal(9, table.Rows.Count);
				Assert.Equal("Person 1", table.Rows[0]["Name"]);
				Assert.Equal("of 9", Host.Child(navigator, "totalRecordsLabel").Text);
				Assert.Equal(1, deleted);
			}
		}

		[Fact]
		public void ReadOnlyTakesAwayAddAndDeleteAndTheWidthFollows()
		{
			DataNavigator navigator = new DataNavigator();
			// Read-only removes the new and delete buttons rather than hiding them. It fixes the
			// width at 224, so setting 500 has no effect.
			navigator.ReadOnly = true;
			Assert.Equal(224, navigator.Width);
			Assert.Null(Host.Child(navigator, "newRecordThemedButton"));
			Assert.Null(Host.Child(navigator, "deleteRecordThemedButton"));
			navigator.Width = 500;
			Assert.Equal(224, navigator.Width);

			// Turning read-only off restores the buttons and widens the navigator to 296, which is
			// 72 more than 224.
			navigator.ReadOnly = false;
			Assert.Equal(296, navigator.Width);
			Assert.NotNull(Host.Child(navigator, "deleteRecordThemedButton"));
		}
	}
}
