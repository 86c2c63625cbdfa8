/*
 * Checks NumberBox by typing characters through its own KeyPress handling, setting Text and Value
 * directly, leaving the box, pasting through command keys and opening its context menu.
 * TypedNumberBox stands in for the TextBox's own insertion of unhandled keys, so a typed string
 * ends as the text the box accepts. Most cases run inside EnglishCulture, and the typed '.', ','
 * and '$' are read in that culture.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class NumberBoxTests
	{
		/// <summary>
		/// A number box typed into through its own key handling, as a TextBox inserts each key
		/// that its KeyPress leaves unhandled.
		/// </summary>
		private class TypedNumberBox : NumberBox
		{
			/// <summary>
			/// Each key goes to OnKeyPress first, and only a key it leaves unhandled replaces the
			/// selection, so a refused key leaves the text as it was. Returning the box lets a call
			/// be chained with .Text.
			/// </summary>
			public TypedNumberBox Type(string keys)
			{
				foreach (char key in keys)
				{
					KeyPressEventArgs e = new KeyPressEventArgs(key);
					this.OnKeyPress(e);
					if (!e.Handled)
					{
						this.SelectedText = key.ToString();
					}
				}
				return this;
			}

			/// <summary>
			/// Calls ProcessCmdKey directly with an empty Message, so the result shows whether the
			/// box handled the key itself.
			/// </summary>
			public bool PasteKey(Keys keys)
			{
				Message message = new Message();
				return this.ProcessCmdKey(ref message, keys);
			}

			public void LeaveBox()
			{
				this.OnLeave(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the menu's Popup event, as Windows Forms does when the menu opens.
		/// </summary>
		private static void Popup(ContextMenu menu)
		{
			// OnPopup is not public, so reflection finds it by name and invokes it with empty
			// event arguments.
			typeof(ContextMenu).GetMethod("OnPopup", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(menu, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// AllowEmpty is set before the text is cleared; without it an empty text becomes "0", as
		/// TextAndValueStayWithinTheLimits shows.
		/// </summary>
		private static TypedNumberBox Empty()
		{
			TypedNumberBox box = new TypedNumberBox();
			box.AllowEmpty = true;
			box.Text = "";
			return box;
		}

		[Fact]
		public void TypedKeysAreJudgedAndEachChangeIsReported()
		{
			using (new EnglishCulture())
			{
				TypedNumberBox box = Empty();
				box.AllowNegativeSign = true;
				box.AllowDecimalSeparator = true;
				box.Minimum = -100;
				int changes = 0;
				box.ValueChanged += delegate { changes++; };

				// Of the nine keys, 'a' and the second '.' are refused; the other seven each
				// change the value once, hence 7 changes.
				box.Type("-12a.5.30");

				Assert.Equal("-12.530", box.Text);
				Assert.Equal(7, changes);
				Assert.Equal(-12.53m, box.Value);
				box.LeaveBox();
				Assert.Equal("-12.53", box.Text);
			}
		}

		[Fact]
		public void SignsSeparatorsAndSymbolsGoOnlyWhereTheyMayStand()
		{
			using (new EnglishCulture())
			{
				TypedNumberBox box = Empty();
				box.AllowNegativeSign = box.AllowCurrencySymbol = box.AllowDecimalSeparator = box.AllowGroupSeparator = true;

				Assert.Equal("$-5", box.Type("$$-5").Text);
				// These boxes come from Empty(), so the flags set on box do not apply to them, and
				// their '-' is refused both after a digit and on its own.
				Assert.Equal("5", Empty().Type("5-").Text);
				Assert.Equal("", Empty().Type("-").Text);
				box.Text = "";
				// A '.' before any digit is refused, then one separator is taken and the later
				// ones refused: ".1.2.3" gives "1.23".
				Assert.Equal("1.23", box.Type(".1.2.3").Text);
				box.Text = "";
				Assert.Equal("1,2", box.Type(",1,,2").Text);
				box.Text = "";
				Assert.Equal("-1,000", box.Type("-1,000").Text);
			}
		}

		[Fact]
		public void TheDigitLimitStillTakesATrailingFractionalZeroAndMinusOneSetsNone()
		{
			using (new EnglishCulture())
			{
				TypedNumberBox box = Empty();
				box.AllowDecimalSeparator = true;
				box.MaxSignificantFigures = 3;

				Assert.Equal("123", box.Type("1234").Text);
				box.Text = "";
				// In "12.51" the last 1 would be a fourth figure and is refused, yet the 0 typed
				// after "12.5" is accepted.
				Assert.Equal("12.5", box.Type("12.51").Text);
				Assert.Equal("12.50", box.Type("0").Text);

				// -1 sets no limit.
				box.MaxSignificantFigures = -1;
				box.Text = "";
				Assert.Equal("123456", box.Type("123456").Text);
			}
		}

		[Fact]
		public void TextAndValueStayWithinTheLimits()
		{
			using (new EnglishCulture())
			{
				NumberBox box = new NumberBox();
				box.Minimum = 10;
				box.Maximum = 100;
				// Values outside Minimum 10 and Maximum 100 are clamped: 150 shows as "100" and 5
				// as "10".
				box.Value = 150;
				Assert.Equal("100", box.Text);
				box.Value = 5;
				Assert.Equal("10", box.Text);

				NumberBox plain = new NumberBox();
				plain.Text = "99999999999999999999999999999999";
				Assert.Equal(decimal.MaxValue, plain.Value);
				plain.Text = "abc";
				Assert.Equal("0", plain.Text);
				plain.Text = "";
				Assert.Equal("0", plain.Text);
				// A sign or a fraction that the flags forbid is refused as a typed one is.
				plain.Text = "-5";
				Assert.Equal("0", plain.Text);
				plain.Text = "1.5";
				Assert.Equal("0", plain.Text);
				// So is the symbol itself where the value is whole.
				plain.Text = "2.0";
				Assert.Equal("0", plain.Text);
				plain.Text = "-0";
				Assert.Equal("0", plain.Text);
				plain.Format = "N2";
				plain.Value = 1234;
				Assert.Equal("1,234.00", plain.Text);
				// A format whose own text is refused ends in its 0 instead of recursing.
				plain.Format = "C";
				plain.Value = 5;
				Assert.Equal("$0.00", plain.Text);

				NumberBox empty = new NumberBox();
				empty.AllowEmpty = true;
				empty.Text = "";
				Assert.True(empty.IsEmpty);
				Assert.Equal(0m, empty.Value);
			}
		}

		[Fact]
		public void LeavingNormalisesTheText()
		{
			using (new EnglishCulture())
			{
				TypedNumberBox box = new TypedNumberBox();
				box.AllowDecimalSeparator = box.AllowGroupSeparator = true;
				// On leaving, the group separator before the decimal point is dropped: "1,.5"
				// becomes "1.5".
				box.Text = "1,.5";
				box.LeaveBox();
				Assert.Equal("1.5", box.Text);

				box.Text = "2.500";
				box.LeaveBox();
				Assert.Equal("2.5", box.Text);

				box.Format = "0.00";
				box.LeaveBox();
				Assert.Equal("2.50", box.Text);

				// With TrimInsignificantZeros off and Maximum 100, leaving turns "150" into 100
				// written in the "0.00" format, "100.00".
				box.TrimInsignificantZeros = false;
				box.Maximum = 100;
				box.Text = "150";
				box.LeaveBox();
				Assert.Equal("100.00", box.Text);
			}
		}

		[Fact]
		public void PastesThatWouldMakeTheTextInvalidAreRefused()
		{
			using (new EnglishCulture())
			{
				TypedNumberBox box = new TypedNumberBox();
				using (new Host(box))
				{
					box.Text = "12";
					box.SelectionStart = 1;
					Clipboard.SetText("abc");
					Assert.True(box.PasteKey(Keys.Control | Keys.V));
					Clipboard.SetText("5");
					Assert.False(box.PasteKey(Keys.Shift | Keys.Insert));
				}
			}
		}

		[Fact]
		public void TheContextMenuFollowsTheSelectionAndTheClipboard()
		{
			using (new EnglishCulture())
			{
				NumberBox box = new NumberBox();
				using (new Host(box))
				{
					box.Text = "12345";
					// Select(1, 2) selects "23" in "12345", which the Delete item then removes,
					// leaving "145".
					box.Select(1, 2);
					Clipboard.SetText("9");
					// The items are indexed in the order asserted next: 2 is Cut, 4 Paste, 5
					// Delete and 7 Select All.
					MenuItem[] items = new MenuItem[box.ContextMenu.MenuItems.Count];
					box.ContextMenu.MenuItems.CopyTo(items, 0);
					Popup(box.ContextMenu);

					Assert.Equal(new[] { "&Undo", "-", "Cu&t", "&Copy", "&Paste", "&Delete", "-", "Select &All" }, Array.ConvertAll(items, delegate(MenuItem item) { return item.Text; }));
					Assert.True(items[2].Enabled);
					Assert.True(items[4].Enabled);
					Assert.True(items[7].Enabled);

					items[5].PerformClick();
					Assert.Equal("145", box.Text);

					Clipboard.SetText("x");
					box.SelectAll();
					Popup(box.ContextMenu);
					Assert.False(items[4].Enabled);
					Assert.False(items[7].Enabled);

					// Judging a paste of no digits keeps the text.
					box.AllowEmpty = true;
					Clipboard.SetText("--");
					Popup(box.ContextMenu);
					Assert.True(items[4].Enabled);
					Assert.Equal("145", box.Text);
				}
			}
		}
	}
}
