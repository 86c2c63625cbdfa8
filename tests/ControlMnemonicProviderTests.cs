/*
 * Tests of ControlMnemonicProvider: turning auto mnemonics on for a container gives its controls
 * distinct access keys in tab order, keeping keys already in their texts, and turning them off
 * strips only the ampersands it added. Further tests cover registering twice, controls excluded
 * together with their children, and BeginInit and EndInit holding the work back.
 */
using System;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class ControlMnemonicProviderTests
	{
		private static Button AddButton(Control parent, string text, int tabIndex)
		{
			Button button = new Button();
			button.Text = text;
			button.TabIndex = tabIndex;
			parent.Controls.Add(button);
			return button;
		}

		[Fact]
		public void GivesUniqueKeysInTabOrderAndStripsOnlyTheAddedOnes()
		{
			Panel panel = new Panel();
			Button save = AddButton(panel, "Save", 1);
			Button send = AddButton(panel, "Send", 0);
			Button exit = AddButton(panel, "E&xit", 2);
			Button xylophone = AddButton(panel, "Xylophone", 3);
			Button ok = AddButton(panel, "OK", 4);
			Button cancel = AddButton(panel, "Cancel", 5);
			Label name = new Label();
			name.Text = "Name";
			name.TabIndex = 6;
			panel.Controls.Add(name);
			LinkLabel link = new LinkLabel();
			link.Text = "Help";
			panel.Controls.Add(link);
			Label questions = new Label();
			// Doubled ampersands stand for one literal ampersand and carry no key, so Q stays
			// free.
			questions.Text = "Q&&A";
			questions.TabIndex = 7;
			panel.Controls.Add(questions);
			TextBox entry = new TextBox();
			entry.Text = "R&S";
			panel.Controls.Add(entry);
			ControlMnemonicProvider provider = new ControlMnemonicProvider();

			provider.SetUseAutoMnemonics(panel, true);

			Assert.Equal("&Send", send.Text);
			Assert.Equal("S&ave", save.Text);
			Assert.Equal("E&xit", exit.Text);
			Assert.Equal("X&ylophone", xylophone.Text);
			Assert.Equal("OK", ok.Text);
			Assert.Equal("Cancel", cancel.Text);
			Assert.Equal("&Name", name.Text);
			Assert.Equal("Help", link.Text);
			Assert.Equal("&Q&&A", questions.Text);
			Assert.True(provider.GetUseAutoMnemonics(panel));

			// Turning off removes only the ampersands added above, so Exit's own key, the literal
			// && and the text box's R&S remain.
			provider.SetUseAutoMnemonics(panel, false);

			Assert.Equal("Send", send.Text);
			Assert.Equal("Save", save.Text);
			Assert.Equal("E&xit", exit.Text);
			Assert.Equal("Xylophone", xylophone.Text);
			Assert.Equal("Name", name.Text);
			Assert.Equal("Q&&A", questions.Text);
			Assert.Equal("R&S", entry.Text);
		}

		[Fact]
		public void RegisteringAgainReadsTheKeysAsTheTextsHoldThem()
		{
			Panel panel = new Panel();
			Button send = AddButton(panel, "Send", 0);
			ControlMnemonicProvider provider = new ControlMnemonicProvider();

			// A second registration while &S is on the text must count it as a given key rather
			// than add another.
			provider.SetUseAutoMnemonics(panel, true);
			provider.SetUseAutoMnemonics(panel, true);
			Assert.Equal("&Send", send.Text);
			provider.SetUseAutoMnemonics(panel, false);
			provider.SetUseAutoMnemonics(panel, true);

			Assert.Equal("&Send", send.Text);
		}

		[Fact]
		public void ExcludedControlsAndTheirChildrenKeepTheirText()
		{
			Panel panel = new Panel();
			Button first = AddButton(panel, "First", 0);
			GroupBox group = new GroupBox();
			group.TabIndex = 1;
			panel.Controls.Add(group);
			Button inner = AddButton(group, "Inner", 0);
			ControlMnemonicProvider provider = new ControlMnemonicProvider();

			// Set on the group only; the asserts below expect its child to report it too and keep
			// its text.
			provider.SetExcludeAutoMnemonics(group, true);
			provider.SetUseAutoMnemonics(panel, true);

			Assert.True(provider.GetExcludeAutoMnemonics(inner));
			Assert.Equal("&First", first.Text);
			Assert.Equal("Inner", inner.Text);
		}

		[Fact]
		public void InitializationDefersApplyAndCannotNest()
		{
			Panel panel = new Panel();
			Button button = AddButton(panel, "Go", 0);
			ControlMnemonicProvider provider = new ControlMnemonicProvider();

			provider.BeginInit();
			provider.SetUseAutoMnemonics(panel, true);
			Assert.Equal("Go", button.Text);
			// A nested BeginInit throws; the applying waits for EndInit.
			Assert.Throws<InvalidOperationException>(delegate { provider.BeginInit(); });
			provider.EndInit();

			Assert.Equal("&Go", button.Text);
		}
	}
}
