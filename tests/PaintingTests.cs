/*
 * Shows controls on Host forms, draws them to bitmaps with Snapshot and counts pixels to check
 * what they paint. Most tests draw two or more controls that differ in one property, such as
 * checked state, Enabled or alignment, and compare the same regions of their bitmaps. Dark counts
 * pixels below 0.4 brightness, which the disabled tests expect grey text to stay out of, while
 * IsColor allows each channel to differ by less than 40. Theories run with ThemeSetting on and off
 * where the drawing depends on it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class PaintingTests
	{
		/// <summary>
		/// Raises a mouse move at (10, 10), so a row can be drawn in its hover state without a real
		/// pointer.
		/// </summary>
		private class HoverRow : DataRepeaterRow
		{
			public void Hover()
			{
				this.OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, 10, 10, 0));
			}
		}

		/// <summary>
		/// Exposes OnKeyUp so a key release can be simulated on a focused button.
		/// </summary>
		private class KeyedButton : ThemedButton
		{
			public void KeyUp(Keys key)
			{
				this.OnKeyUp(new KeyEventArgs(key));
			}
		}

		/// <summary>
		/// Paints straight into a new bitmap through a Graphics clipped to one rectangle; pixels
		/// outside the clip stay transparent, so only what the clip let through has alpha above 0.
		/// </summary>
		private class ClippedGroupBox : ThemedGroupBox
		{
			public Bitmap PaintClipped(Rectangle clip)
			{
				Bitmap bitmap = new Bitmap(this.Width, this.Height);
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.SetClip(clip);
					this.OnPaint(new PaintEventArgs(graphics, clip));
				}
				return bitmap;
			}
		}

		/// <summary>
		/// Matches within 39 on each channel, so (100, 100, 100) matches (130, 70, 120) but not
		/// (140, 100, 100).
		/// </summary>
		private static bool IsColor(Color actual, Color expected)
		{
			return Math.Abs(actual.R - expected.R) < 40 && Math.Abs(actual.G - expected.G) < 40 && Math.Abs(actual.B - expected.B) < 40;
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ThemeHelpersFollowTheVisualStyleSetting(bool themed)
		{
			// ThemeHelpers must report the setting both for the system and for the application,
			// and the OS check must hold in both cases.
			using (new ThemeSetting(themed))
			{
				Assert.Equal(themed, ThemeHelpers.IsSystemThemed());
				Assert.Equal(themed, ThemeHelpers.IsApplicationThemed());
				Assert.True(ThemeHelpers.IsCompatibleOS());
			}
		}

		[Theory]
		[InlineData(ContentAlignment.MiddleLeft)]
		[InlineData(ContentAlignment.BottomRight)]
		public void ThemedLabelDrawsItsTextWhereItIsAligned(ContentAlignment alignment)
		{
			ThemedLabel label = new ThemedLabel();
			label.Text = "Text";
			label.TextAlign = alignment;
			label.Size = new Size(120, 40);
			using (new Host(label))
			{
				Bitmap bitmap = Host.Snapshot(label);
				// In the 120-pixel-wide label the strips 0 to 40 and 80 to 120 tell left ink from
				// right, and the top 12 rows must stay blank for both the middle and the bottom
				// alignment.
				Rectangle left = new Rectangle(0, 0, 40, 40);
				Rectangle right = new Rectangle(80, 0, 40, 40);
				Rectangle top = new Rectangle(0, 0, 120, 12);

				bool isLeft = alignment == ContentAlignment.MiddleLeft;
				Assert.Equal(isLeft, Host.Dark(bitmap, left) > 0);
				Assert.Equal(!isLeft, Host.Dark(bitmap, right) > 0);
				Assert.Equal(0, Host.Dark(bitmap, top));
			}
		}

		[Fact]
		public void ThemedLabelCentresTextMeasuredInItsOwnFont()
		{
			ThemedLabel label = new ThemedLabel();
			label.Text = "Middle";
			label.Font = new Font(FontFamily.GenericSansSerif, 24f);
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Size = new Size(200, 100);
			using (new Host(label))
			{
				Bitmap bitmap = Host.Snapshot(label);
				// Scanning inward from each edge finds the first and last rows with ink; their sum
				// falls in 96 to 104 when the midpoint is within two rows of the middle, e.g. ink
				// from 38 to 64 sums to 102.
				int top = 0, bottom = label.Height - 1;
				while (Host.Dark(bitmap, new Rectangle(0, top, 200, 1)) == 0) top++;
				while (Host.Dark(bitmap, new Rectangle(0, bottom, 200, 1)) == 0) bottom--;
				// The ink lies evenly about the middle row, 50.
				Assert.InRange(top + bottom, 96, 104);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ThemedLabelWithoutMnemonicsDrawsItsAmpersands(bool enabled)
		{
			ThemedLabel plain = new ThemedLabel();
			ThemedLabel doubled = new ThemedLabel();
			plain.Text = "A&B";
			plain.UseMnemonic = false;
			doubled.Text = "A&&B";
			plain.Enabled = doubled.Enabled = enabled;
			doubled.Top = 30;
			using (new Host(plain, doubled))
			{
				Bitmap expected = Host.Snapshot(doubled);
				Bitmap actual = Host.Snapshot(plain);
				Rectangle all = new Rectangle(0, 0, plain.Width, plain.Height);
				// With mnemonics off, "A&B" must look like "A&&B" with them on, where the & is
				// drawn once; the 0.8 brightness limit also counts the grey ink of the disabled
				// case, which Dark would miss.
				Assert.Equal(Host.Count(expected, all, delegate(Color c) { return c.GetBrightness() < 0.8f; }), Host.Count(actual, all, delegate(Color c) { return c.GetBrightness() < 0.8f; }));
			}
		}

		[Fact]
		public void DisabledThemedLabelDrawsGreyText()
		{
			ThemedLabel label = new ThemedLabel();
			label.Text = "Text";
			label.Enabled = false;
			using (new Host(label))
			{
				Bitmap bitmap = Host.Snapshot(label);
				Rectangle all = new Rectangle(0, 0, label.Width, label.Height);
				Assert.Equal(0, Host.Dark(bitmap, all));
				Assert.True(Host.Count(bitmap, all, delegate(Color c) { return IsColor(c, SystemColors.GrayText); }) > 0);
			}
		}

		[Fact]
		public void CheckedAndUncheckedThemedCheckBoxesDifferOnlyInTheGlyph()
		{
			using (new ThemeSetting(true))
			{
				ThemedCheckBox unchecked_ = new ThemedCheckBox();
				ThemedCheckBox checked_ = new ThemedCheckBox();
				ThemedCheckBox mixed = new ThemedCheckBox();
				unchecked_.Text = checked_.Text = mixed.Text = "Check";
				checked_.Checked = true;
				mixed.ThreeState = true;
				mixed.CheckState = CheckState.Indeterminate;
				checked_.Top = 30;
				mixed.Top = 60;
				using (new Host(unchecked_, checked_, mixed))
				{
					Bitmap off = Host.Snapshot(unchecked_);
					Bitmap on = Host.Snapshot(checked_);
					Bitmap some = Host.Snapshot(mixed);
					// The glyph lies in the first 14 columns and the caption from column 16, so
					// the two areas are compared separately.
					Rectangle glyph = new Rectangle(0, 0, 14, off.Height);
					Rectangle caption = new Rectangle(16, 0, off.Width - 16, off.Height);

					Assert.True(Host.Dark(on, glyph) > Host.Dark(off, glyph));
					Assert.True(Host.Dark(some, glyph) > Host.Dark(off, glyph));
					Assert.True(Host.Dark(off, caption) > 0);
					Assert.Equal(Host.Dark(off, caption), Host.Dark(on, caption));
				}
			}
		}

		[Theory]
		[InlineData(CheckState.Unchecked)]
		[InlineData(CheckState.Checked)]
		[InlineData(CheckState.Indeterminate)]
		public void DisabledThemedCheckBoxDrawsTheDisabledGlyph(CheckState state)
		{
			using (new ThemeSetting(true))
			{
				ThemedCheckBox enabled = new ThemedCheckBox();
				ThemedCheckBox disabled = new ThemedCheckBox();
				enabled.ThreeState = disabled.ThreeState = true;
				enabled.CheckState = disabled.CheckState = state;
				disabled.Enabled = false;
				disabled.Top = 30;
				using (new Host(enabled, disabled))
				{
					Bitmap on = Host.Snapshot(enabled);
					Bitmap off = Host.Snapshot(disabled);
					// The pixel at the left edge, half-way down, falls in the glyph and must
					// differ between the enabled and the disabled box of the same state.
					Assert.NotEqual(on.GetPixel(0, on.Height / 2).ToArgb(), off.GetPixel(0, off.Height / 2).ToArgb());
				}
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ThemedButtonDrawsCentredTextGreyWhenDisabled(bool themed)
		{
			using (new ThemeSetting(themed))
			{
				ThemedButton button = new ThemedButton();
				ThemedButton disabled = new ThemedButton();
				button.Text = disabled.Text = "Go";
				button.Size = disabled.Size = new Size(90, 26);
				disabled.Enabled = false;
				disabled.Top = 30;
				using (new Host(button, disabled))
				{
					Bitmap bitmap = Host.Snapshot(button);
					// In the 90 by 26 button the centre strip must hold ink while the area from
					// column 4 to 24 stays clear, which places "Go" in the middle.
					Rectangle middle = new Rectangle(30, 6, 30, 14);
					Assert.True(Host.Dark(bitmap, middle) > 0);
					Assert.Equal(0, Host.Dark(bitmap, new Rectangle(4, 4, 20, 18)));
					Assert.Equal(0, Host.Dark(Host.Snapshot(disabled), middle));
					// The text leaves the face behind it as it is.
					Assert.Equal(0, Host.Count(bitmap, middle, delegate(Color c) { return c.ToArgb() == Color.White.ToArgb(); }));
				}
			}
		}

		[Fact]
		public void ThemedButtonKeepsItsFocusWhenAKeyIsReleased()
		{
			KeyedButton button = new KeyedButton();
			int lost = 0;
			button.LostFocus += delegate { lost++; };
			using (new Host(button))
			{
				// After focusing the button, a key release must neither move the focus nor raise
				// LostFocus.
				button.Focus();
				button.KeyUp(Keys.A);
				Assert.True(button.Focused);
				Assert.Equal(0, lost);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ThemedButtonFillsACustomBackColorInsideItsBorder(bool themed)
		{
			using (new ThemeSetting(themed))
			{
				ThemedButton button = new ThemedButton();
				button.Size = new Size(90, 26);
				button.BackColor = Color.Red;
				using (new Host(button))
				{
					Bitmap bitmap = Host.Snapshot(button);
					// The pixel at (45, 13), the centre, shows the red back colour, while the
					// corner pixel belongs to the border.
					Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(45, 13).ToArgb());
					Assert.NotEqual(Color.Red.ToArgb(), bitmap.GetPixel(0, 0).ToArgb());
				}
			}
		}

		[Fact]
		public void ThemedGroupBoxDrawsItsCaptionOverTheFrameAndSparesItsThemedChildren()
		{
			using (new ThemeSetting(true))
			{
				ThemedGroupBox group = new ThemedGroupBox();
				group.Text = "Group";
				group.Size = new Size(160, 100);
				ThemedLabel child = new ThemedLabel();
				child.Location = new Point(0, 40);
				child.Size = new Size(30, 20);
				group.Controls.Add(child);
				using (new Host(group))
				{
					Bitmap bitmap = Host.Snapshot(group);
					Assert.True(Host.Dark(bitmap, new Rectangle(9, 0, 40, 14)) > 0);
					// Row 99, the bottom edge, must differ from row 90 inside it. At column 0 the
					// frame at row 80 must differ from row 50, which lies inside the child label
					// at (0, 40), 30 by 20, so the frame is not drawn over the child.
					Assert.NotEqual(bitmap.GetPixel(80, 99).ToArgb(), bitmap.GetPixel(80, 90).ToArgb());
					Assert.NotEqual(bitmap.GetPixel(0, 80).ToArgb(), bitmap.GetPixel(0, 50).ToArgb());
				}
			}
		}

		[Fact]
		public void ThemedGroupBoxRepaintsItsFrameInsideAPartialClip()
		{
			using (new ThemeSetting(true))
			{
				ClippedGroupBox group = new ClippedGroupBox();
				group.Size = new Size(200, 80);
				using (new Host(group))
				{
					Bitmap bitmap = group.PaintClipped(new Rectangle(50, 50, 100, 30));
					// The clip covers rows 50 to 79, so row 79 is the frame's bottom edge, and all
					// 100 of its pixels inside the clip must be painted.
					Assert.Equal(100, Host.Count(bitmap, new Rectangle(50, 79, 100, 1), delegate(Color c) { return c.A != 0; }));
				}
			}
		}

		[Fact]
		public void ThemedLinkLabelDrawsInTheColourOfItsStateWhereItIsAligned()
		{
			ThemedLinkLabel link = new ThemedLinkLabel();
			ThemedLinkLabel visited = new ThemedLinkLabel();
			ThemedLinkLabel disabled = new ThemedLinkLabel();
			ThemedLinkLabel middle = new ThemedLinkLabel();
			link.Text = visited.Text = disabled.Text = middle.Text = "Link";
			visited.LinkVisited = true;
			visited.Top = 30;
			disabled.Enabled = false;
			disabled.Top = 60;
			middle.AutoSize = false;
			middle.TextAlign = ContentAlignment.MiddleLeft;
			middle.Size = new Size(100, 40);
			middle.Top = 90;
			using (new Host(link, visited, disabled, middle))
			{
				// Each link must show its state's colour; the visited and the disabled link must
				// show none of the normal link colour.
				Rectangle all = new Rectangle(0, 0, link.Width, link.Height);
				Assert.True(Host.Count(Host.Snapshot(link), all, delegate(Color c) { return IsColor(c, link.LinkColor); }) > 0);
				Assert.True(Host.Count(Host.Snapshot(visited), all, delegate(Color c) { return IsColor(c, visited.VisitedLinkColor); }) > 0);
				Assert.Equal(0, Host.Count(Host.Snapshot(visited), all, delegate(Color c) { return IsColor(c, link.LinkColor); }));
				Assert.True(Host.Count(Host.Snapshot(disabled), all, delegate(Color c) { return IsColor(c, disabled.DisabledLinkColor); }) > 0);
				Assert.Equal(0, Host.Count(Host.Snapshot(disabled), all, delegate(Color c) { return IsColor(c, link.LinkColor); }));

				Bitmap centred = Host.Snapshot(middle);
				// In the 40-pixel-high MiddleLeft label the link colour must appear in rows 12 to
				// 27 and not in the top 12 rows.
				Assert.Equal(0, Host.Count(centred, new Rectangle(0, 0, 100, 12), delegate(Color c) { return IsColor(c, link.LinkColor); }));
				Assert.True(Host.Count(centred, new Rectangle(0, 12, 100, 16), delegate(Color c) { return IsColor(c, link.LinkColor); }) > 0);
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void ThemedPanelAndUserControlShowTheParentBackgroundWhenThemed(bool themed)
		{
			using (new ThemeSetting(themed))
			{
				ThemedPanel panel = new ThemedPanel();
				ThemedUserControl userControl = new ThemedUserControl();
				panel.BackColor = userControl.BackColor = Color.Red;
				userControl.Top = 110;
				using (new Host(panel, userControl))
				{
					// A red BackColor must show at (5, 5) only when visual styles are off; when
					// themed, the form behind shows through instead.
					Assert.Equal(!themed, Host.Snapshot(panel).GetPixel(5, 5).ToArgb() == Color.Red.ToArgb());
					Assert.Equal(!themed, Host.Snapshot(userControl).GetPixel(5, 5).ToArgb() == Color.Red.ToArgb());
				}
			}
		}

		[Fact]
		public void ThemedTabControlShowsThePagesAddedToItsTabPages()
		{
			using (new ThemeSetting(true))
			{
				ThemedTabControl tabs = new ThemedTabControl();
				tabs.Size = new Size(200, 120);
				ImageList images = new ImageList();
				images.Images.Add(new Bitmap(16, 16));
				tabs.ImageList = images;
				ThemedTabPage first = new ThemedTabPage();
				first.Text = "First";
				first.ImageIndex = 0;
				ThemedTabPage second = new ThemedTabPage();
				second.Text = "Second";
				second.Padding = new Padding(8);
				tabs.TabPages.Add(first);
				tabs.TabPages.Add(second);
				using (new Host(tabs))
				{
					Assert.Equal(2, tabs.TabCount);
					// Pages added through the themed TabPages must appear in the base TabControl's
					// collection, and removing one through it must bring TabCount down to 1.
					Assert.Same(second, ((TabControl)tabs).TabPages[1]);
					tabs.TabPages.Remove(first);
					Assert.Equal(1, tabs.TabCount);

					// The themed page draws the tab body, framed, where a plain page only fills.
					Bitmap page = Host.Snapshot(second);
					Assert.NotEqual(page.GetPixel(page.Width / 2, page.Height / 2).ToArgb(), page.GetPixel(0, page.Height / 2).ToArgb());
					// The frame goes round the display rectangle, inside the padding.
					Rectangle body = second.DisplayRectangle;
					// The colour at the left edge of the display rectangle, half-way down, must
					// reappear at its right edge and on its bottom row.
					int frame = page.GetPixel(body.Left, body.Top + body.Height / 2).ToArgb();
					Assert.Equal(frame, page.GetPixel(body.Right - 1, body.Top + body.Height / 2).ToArgb());
					Assert.Equal(frame, page.GetPixel(body.Left + body.Width / 2, body.Bottom - 1).ToArgb());
				}
			}
		}

		[Fact]
		public void TextRendererDrawsTextInTheBoundsAndFormat()
		{
			// A red label paints first: the HDC of a new Graphics still starts with black text.
			ThemedLabel red = new ThemedLabel();
			red.Text = "Red";
			red.ForeColor = Color.Red;
			using (new Host(red))
			{
				Host.Snapshot(red).Dispose();
			}
			Bitmap bitmap = new Bitmap(200, 20);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				graphics.Clear(Color.White);
				IntPtr hdc = graphics.GetHdc();
				// Right-aligned single-line text in the 200-pixel rectangle must land in the last
				// 50 columns and leave the first 120 free of dark pixels.
				TextRenderer.DrawText(hdc, "Right", new Rectangle(0, 0, 200, 20), TextRenderFormat.Right | TextRenderFormat.SingleLine);
				graphics.ReleaseHdc(hdc);
			}
			Assert.True(Host.Dark(bitmap, new Rectangle(150, 0, 50, 20)) > 0);
			Assert.Equal(0, Host.Dark(bitmap, new Rectangle(0, 0, 120, 20)));
		}

		[Fact]
		public void LineDrawsCornerToCornerOrFlippedOrIn3D()
		{
			Line line = new Line();
			Line flipped = new Line();
			Line raised = new Line();
			line.Size = flipped.Size = new Size(40, 40);
			flipped.Flip = true;
			raised.Width = 40;
			raised.Draw3D = true;
			flipped.Left = 50;
			raised.Top = 50;
			using (new Host(line, flipped, raised))
			{
				Bitmap plain = Host.Snapshot(line);
				Bitmap other = Host.Snapshot(flipped);
				// The plain line must be dark at its centre and light at (35, 5), off its diagonal
				// from the top-left corner; the flipped line runs from the top-right instead, so
				// (34, 5) must be dark and (5, 5) light.
				Assert.True(plain.GetPixel(20, 20).GetBrightness() < 0.4f);
				Assert.True(plain.GetPixel(35, 5).GetBrightness() > 0.4f);
				Assert.True(other.GetPixel(34, 5).GetBrightness() < 0.4f);
				Assert.True(other.GetPixel(5, 5).GetBrightness() > 0.4f);

				Bitmap threeD = Host.Snapshot(raised);
				// With Draw3D the line must be 2 pixels high, a ControlDark row above a
				// ControlLightLight one.
				Assert.Equal(2, raised.Height);
				Assert.Equal(SystemColors.ControlDark.ToArgb(), threeD.GetPixel(10, 0).ToArgb());
				Assert.Equal(SystemColors.ControlLightLight.ToArgb(), threeD.GetPixel(10, 1).ToArgb());
			}
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void DataRepeaterRowDrawsItsHeaderStripAndHoverState(bool themed)
		{
			using (new ThemeSetting(themed))
			{
				HoverRow row = new HoverRow();
				HoverRow hovered = new HoverRow();
				hovered.Top = 100;
				using (new Host(row, hovered))
				{
					hovered.Hover();
					Bitmap normal = Host.Snapshot(row);
					Color face = normal.GetPixel(200, 50);
					// Half-way down, the pixels at x 0 and 35 must differ from the face at x 200,
					// which shows the header strip is drawn.
					Assert.NotEqual(face.ToArgb(), normal.GetPixel(35, 50).ToArgb());
					Assert.NotEqual(face.ToArgb(), normal.GetPixel(0, 50).ToArgb());
					// At x 20 the hovered row must differ from the normal one only when themed.
					Assert.Equal(themed, normal.GetPixel(20, 50).ToArgb() != Host.Snapshot(hovered).GetPixel(20, 50).ToArgb());
				}
			}
		}
	}
}
