/*
 * Checks the number entry and tip controls by driving their handlers directly and reading back
 * their state. TypedUpDown opens protected key, paste and mouse paths of ThemedNumericUpDown, and
 * PaintSpinButtons runs the button strip's Paint handlers through reflection and samples one pixel
 * per button. ToolCount and Tracking reach BalloonToolTip's private native window and query it
 * with the library's own SendMessage. ThemeSetting and EnglishCulture pin the look and culture
 * around a test and restore them on dispose.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace LanteRia.Components.WindowsUI.Tests
{
	public class TextEntryAndTipsTests
	{
		private class TypedUpDown : ThemedNumericUpDown
		{
			/// <summary>
			/// Returns true when the key-press handler marks the event handled, which the tests
			/// read as a refused character.
			/// </summary>
			public bool Refuses(char key)
			{
				KeyPressEventArgs e = new KeyPressEventArgs(key);
				this.OnTextBoxKeyPress(this, e);
				return e.Handled;
			}

			/// <summary>
			/// The message is left empty, and a true result means Ctrl+V was consumed, which the
			/// tests read as a refused paste.
			/// </summary>
			public bool RefusesPaste()
			{
				Message message = new Message();
				return this.ProcessCmdKey(ref message, Keys.Control | Keys.V);
			}

			/// <summary>
			/// Hands the up-down a mouse event at the height given, as .NET's button strip hands
			/// on its own; Mono's strip keeps them.
			/// </summary>
			public void Mouse(MouseButtons button, int y, bool up)
			{
				// One click at x 5, with y choosing the button: 3 hits the upper one, 12 the
				// lower. A release is checked before the button, so None as a release still counts
				// as an up event.
				MouseEventArgs e = new MouseEventArgs(button, 1, 5, y, 0);
				if (up)
				{
					this.OnMouseUp(e);
				}
				else if (button == MouseButtons.None)
				{
					this.OnMouseMove(e);
				}
				else
				{
					this.OnMouseDown(e);
				}
			}
		}

		private class RecreatableForm : Form
		{
			public void Recreate()
			{
				// Forces a new form handle, so a test can see whether tools survive the change.
				this.RecreateHandle();
			}
		}

		[Fact]
		public void ThemedNumericUpDownRefusesASecondDecimalPointAndBadPastes()
		{
			// Uses the en-US culture so that '.' is the decimal separator the key checks compare
			// against.
			using (new EnglishCulture())
			{
				TypedUpDown upDown = new TypedUpDown();
				upDown.DecimalPlaces = 2;
				upDown.Minimum = 5;
				using (new Host(upDown))
				{
					upDown.Text = "1.2";
					// With "1.2" already typed, a second '.' and a letter are refused, but a digit
					// is accepted.
					Assert.True(upDown.Refuses('.'));
					Assert.False(upDown.Refuses('3'));
					Assert.True(upDown.Refuses('x'));

					Clipboard.SetText("abc");
					Assert.True(upDown.RefusesPaste());
					Clipboard.SetText("42");
					Assert.False(upDown.RefusesPaste());

					// Text that can't be parsed leaves Value at the Minimum of 5. Moving focus
					// into the text box and back runs the focus path with that text still in
					// place.
					upDown.Text = "abc";
					Assert.Equal(5m, upDown.Value);
					upDown.Controls[1].Focus();
					upDown.Focus();

					// In hexadecimal mode "1A" is a number. Selecting all the text first makes the
					// paste replace it rather than add to it.
					upDown.Hexadecimal = true;
					((TextBox)upDown.Controls[1]).SelectAll();
					Clipboard.SetText("1A");
					Assert.False(upDown.RefusesPaste());
				}
			}
		}

		/// <summary>
		/// Raises the Paint event of the up-down's button strip, as .NET's strip does after drawing
		/// its buttons; Mono's strip raises none.
		/// </summary>
		private static Color[] PaintSpinButtons(ThemedNumericUpDown upDown)
		{
			Control buttons = upDown.Controls[0];
			// Reads Control's private PaintEvent key and the strip's Events list, so the handlers
			// attached to the strip run without a real paint.
			object key = typeof(Control).GetField("PaintEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
			EventHandlerList events = (EventHandlerList)typeof(Component).GetProperty("Events", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(buttons, null);
			Bitmap bitmap = new Bitmap(buttons.Width, buttons.Height);
			using (Graphics graphics = Graphics.FromImage(bitmap))
			{
				((PaintEventHandler)events[key])(buttons, new PaintEventArgs(graphics, buttons.ClientRectangle));
			}
			// (2, 3) lies in the upper button and (2, 12) in the lower one, the same heights the
			// mouse test uses.
			return new Color[] { bitmap.GetPixel(2, 3), bitmap.GetPixel(2, 12) };
		}

		[Fact]
		public void ThemedNumericUpDownSpinButtonsFollowHoverAndPress()
		{
			// The themed look is needed so that hover and press draw differently from the normal
			// state.
			using (new ThemeSetting(true))
			{
				TypedUpDown upDown = new TypedUpDown();
				using (new Host(upDown))
				{
					Color[] normal = PaintSpinButtons(upDown);
					Assert.Equal(normal[0], normal[1]);

					upDown.Mouse(MouseButtons.None, 3, false);
					Color[] hovered = PaintSpinButtons(upDown);
					Assert.NotEqual(normal[0], hovered[0]);
					Assert.Equal(normal[1], hovered[1]);

					// Places the real pointer over the lower button so it matches where the press
					// event says it is.
					Cursor.Position = upDown.Controls[0].PointToScreen(new Point(2, 12));
					upDown.Mouse(MouseButtons.Left, 12, false);
					Color[] pressed = PaintSpinButtons(upDown);
					Assert.NotEqual(normal[1], pressed[1]);
					Assert.NotEqual(hovered[0], pressed[1]);

					// After the release, the strip paints exactly as in the hovered sample.
					upDown.Mouse(MouseButtons.Left, 12, true);
					Assert.Equal(hovered, PaintSpinButtons(upDown));
				}
			}
		}

		[Fact]
		public void EditBalloonToolTipShowsOnTheEditControlsHandle()
		{
			EditBalloonToolTip balloon = new EditBalloonToolTip();
			balloon.Title = "Title";
			balloon.Icon = BalloonIcon.Warning;
			TextBox textBox = new TextBox();
			Assert.True(balloon.IsSupported);

			balloon.SetToolTip(textBox, "Text");

			IntPtr title, text;
			int icon;
			// A result of 1 means a balloon is recorded for this handle. Title and text come back
			// as Unicode string pointers.
			Assert.Equal(1, GetEditBalloon(textBox.Handle, out title, out text, out icon));
			Assert.Equal("Title", Marshal.PtrToStringUni(title));
			Assert.Equal("Text", Marshal.PtrToStringUni(text));
			Assert.Equal((int)BalloonIcon.Warning, icon);
		}

		/// <summary>
		/// The balloon that the Windows API stand-in keeps for an edit window, as EM_SHOWBALLOONTIP
		/// showed it.
		/// </summary>
		[DllImport("libwin32stub.so")]
		private static extern int GetEditBalloon(IntPtr hwnd, out IntPtr title, out IntPtr text, out int icon);

		/// <summary>
		/// The tools registered with the tooltip window, by the Windows message that counts them.
		/// </summary>
		private static int ToolCount(BalloonToolTip tip)
		{
			// Returns -1 when the tooltip window has no handle, which tells a destroyed window
			// apart from one with zero tools.
			NativeWindow window = (NativeWindow)typeof(BalloonToolTip).GetField("nativeWindow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tip);
			if (window.Handle == IntPtr.Zero)
			{
				return -1;
			}
			return NativeInt(window, 0x040D /* TTM_GETTOOLCOUNT */);
		}

		private static int NativeInt(NativeWindow window, int message)
		{
			// Looks up the SendMessage overload that takes int wParam and lParam, and sends both
			// as 0.
			Type nativeMethods = typeof(BalloonToolTip).Assembly.GetType("LanteRia.Components.WindowsUI.NativeMethods");
			MethodInfo sendMessage = nativeMethods.GetMethod("SendMessage", new Type[] { typeof(HandleRef), typeof(int), typeof(int), typeof(int) });
			return (int)sendMessage.Invoke(null, new object[] { new HandleRef(window, window.Handle), message, 0, 0 });
		}

		private static int Tracking(BalloonToolTip tip)
		{
			NativeWindow window = (NativeWindow)typeof(BalloonToolTip).GetField("nativeWindow", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(tip);
			// TTM_GETCURRENTTOOL with lParam 0 returns nonzero only while a tool is current, so 1
			// here means a balloon is tracked.
			return NativeInt(window, 0x043B /* TTM_GETCURRENTTOOL */);
		}

		[Fact]
		public void BalloonToolTipRegistersEachCaptionedControlOnce()
		{
			BalloonToolTip tip = new BalloonToolTip();
			Button first = new Button();
			Button second = new Button();
			TextBox third = new TextBox();
			Assert.True(tip.CanExtend(first));
			Assert.False(tip.CanExtend("text"));

			tip.SetToolTip(first, "First");
			RecreatableForm form = new RecreatableForm();
			form.Controls.AddRange(new Control[] { first, second, third });
			form.Show();
			Application.DoEvents();
			// The caption set before the form was shown is registered once the form is up.
			Assert.Equal(1, ToolCount(tip));

			tip.SetToolTip(second, "Second");
			tip.SetToolTip(third, "Third");
			Assert.Equal(3, ToolCount(tip));
			// Setting a caption again doesn't add a tool, but an empty caption removes one, taking
			// the count from 3 to 2.
			tip.SetToolTip(first, "Changed");
			Assert.Equal("Changed", tip.GetToolTip(first));
			Assert.Equal(3, ToolCount(tip));
			tip.SetToolTip(second, "");
			Assert.Equal("", tip.GetToolTip(second));
			Assert.Equal(2, ToolCount(tip));

			// Recreating the form's handle keeps both remaining tools.
			form.Recreate();
			Application.DoEvents();
			Assert.Equal(2, ToolCount(tip));

			// RemoveAll leaves no window handle (-1) and clears the captions. A new caption brings
			// back a window with one tool.
			tip.RemoveAll();
			Assert.Equal(-1, ToolCount(tip));
			Assert.Equal("", tip.GetToolTip(first));
			tip.SetToolTip(first, "Again");
			Assert.Equal(1, ToolCount(tip));

			// Closing the form disposes the controls, and after that ToolCount finds no window
			// handle.
			form.Close();
			Application.DoEvents();
			Assert.Equal(-1, ToolCount(tip));
			tip.Dispose();
		}

		[Fact]
		public void ShowAlwaysTracksTheBalloonsUntilTheWindowMoves()
		{
			BalloonToolTip tip = new BalloonToolTip();
			tip.Title = "Title";
			tip.Icon = BalloonIcon.Information;
			Button button = new Button();
			using (Host host = new Host(button))
			{
				tip.SetToolTip(button, "Caption");
				Assert.Equal(0, Tracking(tip));

				// ShowAlways starts tracking the single tool. Turning Active off, or moving the
				// host form, stops it.
				tip.ShowAlways = true;
				Assert.Equal(1, ToolCount(tip));
				Assert.Equal(1, Tracking(tip));
				tip.Active = false;
				Assert.Equal(0, Tracking(tip));
				tip.Active = true;

				host.Form.Left += 10;
				Assert.Equal(0, Tracking(tip));
			}
			tip.Dispose();

			// A control that has a handle before it has a window takes a tip all the same.
			BalloonToolTip early = new BalloonToolTip();
			early.ShowAlways = true;
			Button lone = new Button();
			// Reading Handle creates the button's window with no parent form.
			Assert.NotEqual(IntPtr.Zero, lone.Handle);
			early.SetToolTip(lone, "Lone");
			Assert.Equal("Lone", early.GetToolTip(lone));
		}

		[Fact]
		public void TipLabelShowsTheIconOfItsTypeOrACustomImage()
		{
			TipLabel tip = new TipLabel();
			tip.Text = "Tip";
			using (new Host(tip))
			{
				Image information = tip.Image;
				tip.ImageType = TipLabelImageType.Warning;
				Image warning = tip.Image;
				tip.ImageType = TipLabelImageType.Error;
				Assert.NotNull(information);
				Assert.NotNull(warning);
				Assert.NotNull(tip.Image);
				// The icons are compared by sampled pixels, since different instances could still
				// draw the same.
				Assert.NotEqual(Pixels(information), Pixels(warning));
				Assert.NotEqual(Pixels(warning), Pixels(tip.Image));

				Bitmap custom = new Bitmap(16, 16);
				// Assigning an image switches the type to Custom and keeps the very instance.
				tip.Image = custom;
				Assert.Equal(TipLabelImageType.Custom, tip.ImageType);
				Assert.Same(custom, tip.Image);

				tip.Size = new Size(50, 10);
				// The requested 50 by 10 becomes 136 by 32, and the drawn corner pixels are black.
				Assert.Equal(new Size(136, 32), tip.Size);
				Bitmap drawn = Host.Snapshot(tip);
				Assert.Equal(Color.Black.ToArgb(), drawn.GetPixel(0, 0).ToArgb());
				Assert.Equal(Color.Black.ToArgb(), drawn.GetPixel(135, 31).ToArgb());
				Assert.Equal("Tip", tip.Text);
			}
		}

		private static string Pixels(Image image)
		{
			// Samples every second pixel on both axes as ARGB values joined into one string, so a
			// 16 by 16 image gives 64 samples.
			Bitmap bitmap = new Bitmap(image);
			System.Text.StringBuilder pixels = new System.Text.StringBuilder();
			for (int x = 0; x < bitmap.Width; x += 2)
			{
				for (int y = 0; y < bitmap.Height; y += 2)
				{
					pixels.Append(bitmap.GetPixel(x, y).ToArgb());
				}
			}
			return pixels.ToString();
		}
	}
}
