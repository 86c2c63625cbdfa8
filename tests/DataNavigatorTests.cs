using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class DataNavigatorTests
	{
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
				CurrencyManager manager = (CurrencyManager)host.Form.BindingContext[People(3)];
				navigator.CurrencyManager = manager;

				Assert.NotNull(Button(navigator, "nextRecordThemedButton").Image);
				Assert.Equal("of 3", Host.Child(navigator, "totalRecordsLabel").Text);

				Button(navigator, "nextRecordThemedButton").PerformClick();
				Assert.Equal(1, manager.Position);
				Assert.True(Button(navigator, "firstRecordThemedButton").Enabled);

				Button(navigator, "lastRecordThemedButton").PerformClick();
				Assert.Equal(2, manager.Position);
				Assert.False(Button(navigator, "nextRecordThemedButton").Enabled);
				Assert.False(Button(navigator, "lastRecordThemedButton").Enabled);
				Assert.Equal(3m, ((NumberBox)Host.Child(navigator, "currentRecordNumberBox")).Value);

				Button(navigator, "firstRecordThemedButton").PerformClick();
				Assert.Equal(0, manager.Position);
				Assert.False(Button(navigator, "previousRecordThemedButton").Enabled);
			}
		}
	}
}
