/*
 * Shows the balloon tip of an edit control, with a title, an icon and a text, through the
 * EM_SHOWBALLOONTIP message. The edit control needs Windows XP or later and version 6 of the common
 * controls, which IsSupported reports.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Shows balloon tips on edit controls.
	/// </summary>
	public class EditBalloonToolTip
	{
		private BalloonIcon icon = BalloonIcon.None;
		private string title;

		/// <summary>
		/// Gets or sets the icon shown in the balloon.
		/// </summary>
		public BalloonIcon Icon
		{
			get
			{
				return this.icon;
			}
			set
			{
				this.icon = value;
			}
		}

		/// <summary>
		/// Gets or sets the title shown in the balloon.
		/// </summary>
		public string Title
		{
			get
			{
				return this.title;
			}
			set
			{
				this.title = value;
			}
		}

		/// <summary>
		/// Gets whether edit controls can show balloon tips here.
		/// </summary>
		public bool IsSupported
		{
			get
			{
				return ThemeHelpers.IsCompatibleOS() && ThemeHelpers.IsAppUsingComCtrl6();
			}
		}

		/// <summary>
		/// Shows the balloon tip of the edit control with the given text.
		/// </summary>
		/// <param name="control">The edit control.</param>
		/// <param name="text">The text of the balloon.</param>
		public void SetToolTip(Control control, string text)
		{
			EDITBALLOONTIP balloonTip = new EDITBALLOONTIP();
			balloonTip.cbStruct = Marshal.SizeOf(balloonTip);
			balloonTip.pszTitle = this.title;
			balloonTip.pszText = text;
			balloonTip.ttiIcon = (int)this.icon;

			NativeMethods.SendMessage(new HandleRef(control, control.Handle), NativeMethods.EM_SHOWBALLOONTIP, 0, ref balloonTip);
		}
	}
}
