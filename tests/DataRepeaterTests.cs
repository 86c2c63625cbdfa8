/*
 * Tests a DataRepeater that shows one PersonRow per item of a bound list, then a trailing blank
 * new row, then a last control that is not a PersonRow. PersonRow places four editors and ties
 * each to a column with SetMappingName. It also exposes ProcessDialogKey, Edit and the private
 * isNew, isEditing and isError flags, so tests can drive a row and inspect it. Shown hosts the
 * repeater, sets TemplateRow and then DataSource, and pumps messages. Tests move focus between
 * rows to commit or reject edits, press keys, and change the DataTable or BindingList underneath
 * to check how the rows follow.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	/// <summary>
	/// A row template as a program writes one: child controls that carry MappingName.
	/// </summary>
	public class PersonRow : DataRepeaterRow
	{
		/// <summary>
		/// The editors are public so tests can type into them and read them directly.
		/// </summary>
		public readonly TextBox NameBox = new TextBox();
		public readonly CheckBox ActiveBox = new CheckBox();
		public readonly ComboBox KindBox = new ComboBox();
		public readonly DateTimePicker BornPicker = new DateTimePicker();

		public PersonRow()
		{
			this.NameBox.Location = new Point(40, 5);
			this.ActiveBox.Location = new Point(150, 5);
			this.KindBox.Location = new Point(40, 35);
			// With DropDownList and ValueMember "Value", SelectedValue is the int kind, so a Kind
			// of 2 selects "Colleague".
			this.KindBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.KindBox.DisplayMember = "Text";
			this.KindBox.ValueMember = "Value";
			DataTable kinds = new DataTable();
			kinds.Columns.Add("Text", typeof(string));
			kinds.Columns.Add("Value", typeof(int));
			kinds.Rows.Add("Friend", 1);
			kinds.Rows.Add("Colleague", 2);
			this.KindBox.DataSource = kinds;
			this.BornPicker.Location = new Point(200, 35);
			this.Controls.AddRange(new Control[] { this.NameBox, this.ActiveBox, this.KindBox, this.BornPicker });
			// Each mapping name ties the editor to the item column or property of the same name.
			this.SetMappingName(this.NameBox, "Name");
			this.SetMappingName(this.ActiveBox, "Active");
			this.SetMappingName(this.KindBox, "Kind");
			this.SetMappingName(this.BornPicker, "Born");
			// A height of 96 sets the row pitch, so row 2 sits at y 192 and a row moved up to
			// index 1 sits at y 96.
			this.Size = new Size(400, 96);
			this.AutoSize = true;
		}

		public void Press(Keys key)
		{
			this.ProcessDialogKey(key);
		}

		public void StartEdit()
		{
			this.Edit();
		}

		/// <summary>
		/// Reads a private bool field of DataRepeaterRow by name through reflection. An unknown
		/// name makes GetField return null, and the GetValue call then throws
		/// NullReferenceException.
		/// </summary>
		public bool Flag(string name)
		{
			return (bool)typeof(DataRepeaterRow).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
		}
	}

	public class DataRepeaterTests
	{
		public class Task : IEditableObject
		{
			private int index;
			private string name;
			public Task(int index, string name) { this.index = index; this.name = name; }
			public Task() {}
			public int Index { get { return this.index; } set { this.index = value; } }
			public string Name { get { return this.name; } set { this.name = value; } }
			public void BeginEdit() {}
			public void CancelEdit() {}

			// A task needs a name.
			public void EndEdit()
			{
				// Only the empty string is refused; a null name passes. The exception thrown here
				// is what makes a commit fail in the error tests.
				if (this.name == "")
				{
					throw new ArgumentException("A task needs a name.");
				}
			}
		}

		private static DataTable People()
		{
			DataTable table = new DataTable("People");
			// Name is unique, so committing a second "Ann" breaks the table's constraint; the
			// rejected-commit tests rely on this.
			table.Columns.Add("Name", typeof(string)).Unique = true;
			table.Columns.Add("Active", typeof(bool));
			table.Columns.Add("Kind", typeof(int));
			table.Columns.Add("Born", typeof(DateTime));
			table.Rows.Add("Ann", true, 1, new DateTime(1980, 1, 2));
			table.Rows.Add("Bob", false, 2, new DateTime(1990, 3, 4));
			table.Rows.Add("Cid", true, 2, new DateTime(2000, 5, 6));
			return table;
		}

		/// <summary>
		/// A repeater on a shown form, bound there to the data source.
		/// </summary>
		private static Host Shown(object dataSource, out DataRepeater repeater)
		{
			// A width of 500 gives rows 481 wide, as the first test checks.
			repeater = new DataRepeater();
			repeater.Size = new Size(500, 400);
			Host host = new Host(repeater);
			repeater.TemplateRow = typeof(PersonRow);
			repeater.DataSource = dataSource;
			// Pending window messages are handled before the host is returned.
			Application.DoEvents();
			return host;
		}

		private static PersonRow Row(DataRepeater repeater, int index)
		{
			// Rows are read by their place in Controls, which follows item order, so index 3 is
			// the blank row when three items are bound.
			return (PersonRow)repeater.Controls[index];
		}

		/// <summary>
		/// Closes the message box that a rejected commit shows, as its user would.
		/// </summary>
		private static void CloseTheMessageSoon()
		{
			// A Windows Forms timer ticks on the UI thread while a modal box runs its own message
			// loop, so the tick can reach that box. The timer must be started before the focus
			// change that shows the message.
			Timer closer = new Timer();
			closer.Interval = 200;
			closer.Tick += delegate
			{
				closer.Stop();
				// Closes the first modal form found and then stops, so one tick closes one
				// message.
				foreach (Form form in Application.OpenForms)
				{
					if (form.Modal)
					{
						form.Close();
						break;
					}
				}
			};
			closer.Start();
		}

		[Fact]
		public void ShowsARowPerItemABlankRowAndTheSpacerAndCommitsEditsOnLeaving()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				// Three items give rows 0 to 2, the blank new row at 3 and the non-row control at
				// 4.
				Assert.Equal(5, repeater.Controls.Count);
				Assert.Equal("Bob", Row(repeater, 1).NameBox.Text);
				Assert.False(Row(repeater, 1).ActiveBox.Checked);
				Assert.Equal(2, Row(repeater, 1).KindBox.SelectedValue);
				Assert.Equal(new DateTime(1990, 3, 4), Row(repeater, 1).BornPicker.Value);
				Assert.True(Row(repeater, 3).Flag("isNew"));
				Assert.False(Row(repeater, 1).Flag("isEditing"));
				Assert.IsNotType<PersonRow>(repeater.Controls[4]);
				// Rows are 19 pixels narrower than the repeater.
				Assert.Equal(repeater.Width - 19, Row(repeater, 0).Width);
				Assert.Equal(new Point(0, 192), Row(repeater, 2).Location);

				Row(repeater, 0).NameBox.Focus();
				// Typing puts the row into editing but leaves the table unchanged until focus
				// leaves the row.
				Row(repeater, 0).NameBox.Text = "Anne";
				Assert.True(Row(repeater, 0).Flag("isEditing"));
				Assert.Equal("Ann", table.Rows[0]["Name"]);

				// Moving focus to another row commits the pending edit into table row 0.
				Row(repeater, 1).NameBox.Focus();
				Assert.False(Row(repeater, 0).Flag("isEditing"));
				Assert.Equal("Anne", table.Rows[0]["Name"]);
			}
		}

		[Fact]
		public void EscapeAbortsAndReloadsTheRow()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				PersonRow row = Row(repeater, 1);
				row.ActiveBox.Focus();
				// Changing the check state starts editing in the same way as typing.
				row.ActiveBox.CheckState = CheckState.Checked;
				Assert.True(row.Flag("isEditing"));

				// Escape ends editing and reloads the editors from the item, so both the box and
				// the table show false again.
				row.Press(Keys.Escape);

				Assert.False(row.Flag("isEditing"));
				Assert.False(row.ActiveBox.Checked);
				Assert.Equal(false, table.Rows[1]["Active"]);

				row.KindBox.Focus();
				// A combo change is undone the same way: the kind returns to 2.
				row.KindBox.SelectedValue = 1;
				Assert.True(row.Flag("isEditing"));
				row.Press(Keys.Escape);
				Assert.Equal(2, row.KindBox.SelectedValue);

				// The trailing blank row stays, and typing edits it again.
				PersonRow blank = Row(repeater, 3);
				blank.NameBox.Focus();
				blank.StartEdit();
				blank.Press(Keys.Escape);
				Assert.Same(blank, Row(repeater, 3));
				blank.NameBox.Text = "Dee";
				Assert.True(blank.Flag("isEditing"));
			}
		}

		[Fact]
		public void ARejectedCommitKeepsTheRowInErrorAndEditing()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				PersonRow row = Row(repeater, 3);
				row.NameBox.Focus();
				// Typing the existing name "Ann" into the blank row makes its commit break the
				// unique constraint.
				row.NameBox.Text = "Ann";
				CloseTheMessageSoon();

				// Leaving the row attempts the commit, and the failure appears in a message box
				// that the timer closes. The row stays in editing and is marked as in error.
				Row(repeater, 0).NameBox.Focus();

				Assert.True(row.Flag("isError"));
				Assert.True(row.Flag("isEditing"));
			}
		}

		[Fact]
		public void ACorrectedCommitTakesTheRowOutOfError()
		{
			List<Task> tasks = new List<Task>(new[] { new Task(0, "Plan"), new Task(1, "Build") });
			DataRepeater repeater;
			using (Host host = Shown(new BindingList<Task>(tasks), out repeater))
			{
				PersonRow row = Row(repeater, 1);
				row.NameBox.Focus();
				Application.DoEvents();
				// An empty name makes Task.EndEdit throw on commit, which puts the row in error.
				row.NameBox.Text = "";
				CloseTheMessageSoon();
				Row(repeater, 0).NameBox.Focus();
				Assert.True(row.Flag("isError"));

				row.NameBox.Focus();
				Application.DoEvents();
				// A valid name on the second attempt commits and clears the error. The change
				// reaches tasks itself because a BindingList built on a List wraps that list.
				row.NameBox.Text = "Test";
				Row(repeater, 0).NameBox.Focus();
				Assert.False(row.Flag("isError"));
				Assert.Equal("Test", tasks[1].Name);
			}
		}

		[Fact]
		public void ARefusedNewRowCorrectedCommitsIntoTheTable()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				PersonRow blank = Row(repeater, 3);
				blank.NameBox.Focus();
				Application.DoEvents();
				blank.NameBox.Text = "Ann";
				CloseTheMessageSoon();
				Row(repeater, 0).NameBox.Focus();
				Assert.True(blank.Flag("isError"));

				blank.NameBox.Focus();
				Application.DoEvents();
				// After the refused "Ann", a distinct name commits the blank row as a fourth table
				// row, and the row stops being new.
				blank.NameBox.Text = "Eve";
				Row(repeater, 0).NameBox.Focus();
				Assert.False(blank.Flag("isError"));
				Assert.False(blank.Flag("isNew"));
				Assert.Equal(4, table.Rows.Count);
				Assert.Equal("Eve", table.Rows[3]["Name"]);
			}
		}

		[Fact]
		public void EmptyingTheListLeavesTheControlsThatShareItInStep()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				// A second control on the same form is bound to the same table.
				ExtendedListView listView = new ExtendedListView();
				listView.AutoGenerateColumns = true;
				host.Form.Controls.Add(listView);
				listView.DataSource = table;
				Assert.Equal(3, listView.Items.Count);
				// Select returns an array of the rows, so deleting rows inside the loop does not
				// change what is being enumerated.
				foreach (DataRow row in table.Select())
				{
					row.Delete();
				}
				// With all three rows deleted, the list view must show no items while the repeater
				// is also bound to the table.
				Assert.Empty(listView.Items);
			}
		}

		[Fact]
		public void FocusEnteringARowMakesItsItemCurrent()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				// Focus entering row 2 makes index 2 current in the form's manager for the table.
				Row(repeater, 2).NameBox.Focus();
				Application.DoEvents();
				Assert.Equal(2, host.Form.BindingContext[table].Position);
			}
		}

		[Fact]
		public void DeletingMovesTheRowsBelowUpAndTheirIndexFollows()
		{
			List<Task> tasks = new List<Task>(new[] { new Task(0, "Plan"), new Task(1, "Build"), new Task(2, "Ship") });
			DataRepeater repeater;
			using (Host host = Shown(new BindingList<Task>(tasks), out repeater))
			{
				// The row instance is kept so the test can show it is moved rather than recreated.
				PersonRow ship = Row(repeater, 2);
				Row(repeater, 0).ActiveBox.Focus();
				// Delete on the focused first row removes "Plan". Ship then moves up one place:
				// its Index goes from 2 to 1, its TabIndex to 1 and its top from 192 to 96.
				Row(repeater, 0).Press(Keys.Delete);

				Assert.Equal(2, tasks.Count);
				Assert.Equal("Build", tasks[0].Name);
				Assert.Equal(1, tasks[1].Index);
				Assert.Equal(1, ship.TabIndex);
				Assert.Equal(new Point(0, 96), ship.Location);
				Assert.Same(ship, repeater.Controls[1]);

				((Button)Host.Child(Row(repeater, 0), "deleteButton")).PerformClick();
				Assert.Single(tasks);
				Assert.Equal(0, tasks[0].Index);
			}
		}

		[Fact]
		public void TypingInTheBlankRowAppendsOneBlankRowAndItsCommitAddsTheItem()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				PersonRow blank = Row(repeater, 3);
				blank.NameBox.Focus();
				// Two text changes in the blank row append a single new blank row, not one per
				// change.
				blank.NameBox.Text = "D";
				blank.NameBox.Text = "Dee";

				// Controls grow from 5 to 6: rows 0 to 3, the new blank row at 4, and the non-row
				// control with TabIndex 5.
				Assert.Equal(6, repeater.Controls.Count);
				Assert.True(Row(repeater, 4).Flag("isNew"));
				Assert.Equal(5, repeater.Controls[5].TabIndex);

				// Leaving commits "Dee" as the fourth table row, and the former blank row stops
				// being new.
				Row(repeater, 0).NameBox.Focus();
				Assert.Equal(4, table.Rows.Count);
				Assert.Equal("Dee", table.Rows[3]["Name"]);
				Assert.False(blank.Flag("isNew"));
			}
		}

		[Fact]
		public void ListChangesRebindOrRebuildTheRows()
		{
			DataTable table = People();
			DataRepeater repeater;
			using (Host host = Shown(table, out repeater))
			{
				CurrencyManager manager = (CurrencyManager)host.Form.BindingContext[table];
				manager.Position = 0;
				table.Rows[1]["Name"] = "Bea";
				// Mono's CurrencyManager leaves this ItemChanged out, so it is raised as .NET's
				// CurrencyManager raises it for a changed item.
				typeof(CurrencyManager).GetMethod("OnItemChanged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(manager, new object[] { Activator.CreateInstance(typeof(ItemChangedEventArgs), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { 1 }, null) });
				// ItemChanged for index 1 rebinds that row, so it shows "Bea".
				Assert.Equal("Bea", Row(repeater, 1).NameBox.Text);

				table.Rows.Add("Dan", false, 1, DateTime.Today);
				// Adding a table row leaves the controls at 5. The column added next rebuilds
				// every row, which gives 6 controls with "Dan" at index 3.
				Assert.Equal(5, repeater.Controls.Count);
				int rebuilds = 0;
				repeater.DataSourceChanged += delegate { rebuilds++; };
				Control old = repeater.Controls[0];
				// Each schema change disposes the old rows and raises DataSourceChanged once, so
				// two added columns give two rebuilds.
				table.Columns.Add("Note", typeof(string));
				Assert.Equal(6, repeater.Controls.Count);
				Assert.Equal("Dan", Row(repeater, 3).NameBox.Text);
				Assert.True(old.IsDisposed);
				table.Columns.Add("Memo", typeof(string));
				Assert.Equal(2, rebuilds);

				// A source that is not a list is refused with ApplicationException.
				Assert.Throws<ApplicationException>(delegate { repeater.DataSource = 42; });
			}
		}

		[Fact]
		public void AnItemWithoutAValueShowsEmptyText()
		{
			DataRepeater repeater;
			using (Host host = Shown(new BindingList<Task>(new List<Task>(new[] { new Task(0, "Plan"), new Task(1, null) })), out repeater))
			{
				// A null property value is shown as empty text.
				Assert.Equal("", Row(repeater, 1).NameBox.Text);
			}
		}

		[Fact]
		public void ATableOfADataSetIsBoundThroughDataMemberWhichClearingTheSourceEmpties()
		{
			DataSet set = new DataSet();
			set.Tables.Add(People());
			DataRepeater repeater = new DataRepeater();
			using (new Host(repeater))
			{
				repeater.TemplateRow = typeof(PersonRow);
				// DataMember names the set's table, so the third row shows "Cid".
				repeater.DataMember = "People";
				repeater.DataSource = set;
				Assert.Equal("Cid", Row(repeater, 2).NameBox.Text);

				// Clearing DataSource also resets DataMember to the empty string.
				repeater.DataSource = null;
				Assert.Equal("", repeater.DataMember);
			}
		}
	}
}
