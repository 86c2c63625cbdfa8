/*
 * Declares the Windows constants and the user32, gdi32, uxtheme and comctl32 calls that the
 * controls use, with their Windows names and values. Strings go with CharSet.Auto, as the
 * structures in _NativeMethods.cs do, except where the call only takes wide strings.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Windows API constants and calls used by the controls.
	/// </summary>
	internal sealed class NativeMethods
	{
		/// <summary>
		/// The private constructor stops the class from being instantiated.
		/// </summary>
		private NativeMethods() {}

		#region Constants
		/// <summary>
		/// Window messages and a window style; WS_POPUP is 0x80000000, beyond int range, so the
		/// unchecked cast keeps its bits as a negative int.
		/// </summary>
		public const int WM_PAINT = 0x000F;
		public const int WM_ERASEBKGND = 0x0014;
		public const int WM_THEMECHANGED = 0x031A;
		public const int WS_POPUP = unchecked((int)0x80000000);

		/// <summary>
		/// Class name, style, tool flags, title icons and messages of the common-controls tooltip;
		/// the tool flags combine with |, as TTF_IDISHWND | TTF_SUBCLASS names a tool by its window
		/// handle.
		/// </summary>
		public const string TOOLTIPS_CLASS = "tooltips_class32";
		public const int TTS_BALLOON = 0x40;
		public const int TTF_IDISHWND = 0x0001;
		public const int TTF_SUBCLASS = 0x0010;
		public const int TTF_TRACK = 0x0020;
		public const int TTF_ABSOLUTE = 0x0080;
		public const int TTF_TRANSPARENT = 0x0100;
		public const int TTI_NONE = 0;
		public const int TTI_INFO = 1;
		public const int TTI_WARNING = 2;
		public const int TTI_ERROR = 3;
		/// <summary>
		/// TTM_ACTIVATE is WM_USER + 1 and the track messages WM_USER + 17 and 18; the title, add,
		/// delete and set-info values are the wide-string forms, so their strings must go as
		/// UTF-16, which CharSet.Auto gives on NT-based Windows.
		/// </summary>
		public const int TTM_ACTIVATE = 0x0401;
		public const int TTM_TRACKACTIVATE = 0x0411;
		public const int TTM_TRACKPOSITION = 0x0412;
		public const int TTM_SETTITLE = 0x0421;
		public const int TTM_ADDTOOL = 0x0432;
		public const int TTM_DELTOOL = 0x0433;
		public const int TTM_SETTOOLINFO = 0x0436;

		/// <summary>
		/// Insert-after value and flags for SetWindowPos: with SWP_NOSIZE | SWP_NOMOVE |
		/// SWP_NOACTIVATE a window only changes its z-order, as to stay above others with
		/// HWND_TOPMOST.
		/// </summary>
		public static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);
		public const int SWP_NOSIZE = 0x0001;
		public const int SWP_NOMOVE = 0x0002;
		public const int SWP_NOACTIVATE = 0x0010;

		/// <summary>
		/// Flags of DrawText; DT_TOP and DT_LEFT are zero, so they are what remains when no
		/// vertical or horizontal flag is given, and DT_CALCRECT sizes the rectangle to the text
		/// without drawing.
		/// </summary>
		public const int DT_TOP = 0x0000;
		public const int DT_LEFT = 0x0000;
		public const int DT_CENTER = 0x0001;
		public const int DT_RIGHT = 0x0002;
		public const int DT_VCENTER = 0x0004;
		public const int DT_BOTTOM = 0x0008;
		public const int DT_WORDBREAK = 0x0010;
		public const int DT_SINGLELINE = 0x0020;
		public const int DT_EXPANDTABS = 0x0040;
		public const int DT_NOCLIP = 0x0100;
		public const int DT_CALCRECT = 0x0400;
		public const int DT_RTLREADING = 0x20000;

		/// <summary>
		/// Messages of edit, list view, header and tab controls; all but EM_SETREADONLY are offsets
		/// from their control's first message, as EM_SHOWBALLOONTIP is 0x1500 + 3 and
		/// HDM_SETIMAGELIST 0x1200 + 8.
		/// </summary>
		public const int EM_SETREADONLY = 0x00CF;
		public const int EM_SHOWBALLOONTIP = 0x1503;
		public const int LVM_DELETEALLITEMS = 0x1009;
		public const int HDM_SETIMAGELIST = 0x1208;
		public const int TCM_SETIMAGELIST = 0x1303;
		/// <summary>
		/// HDI_ bits of an HDITEM mask name the fields to be read, and HDF_ bits go in its format
		/// field; HDF_LEFT is zero, so a format with neither HDF_RIGHT nor HDF_CENTER aligns left.
		/// </summary>
		public const int HDI_FORMAT = 0x0004;
		public const int HDI_IMAGE = 0x0020;
		public const int HDF_LEFT = 0x0000;
		public const int HDF_RIGHT = 0x0001;
		public const int HDF_CENTER = 0x0002;
		public const int HDF_SORTDOWN = 0x0200;
		public const int HDF_SORTUP = 0x0400;
		public const int HDF_IMAGE = 0x0800;
		public const int HDF_STRING = 0x4000;

		/// <summary>
		/// Part and state ids of the BUTTON theme class. Check box states run unchecked, checked,
		/// mixed in blocks of four (normal, hot, pressed, disabled), so a state is 1 + 4 × check +
		/// step: checked and hot gives 1 + 4 + 1 = 6.
		/// </summary>
		public const int BP_PUSHBUTTON = 1;
		public const int BP_CHECKBOX = 3;
		public const int BP_GROUPBOX = 4;
		public const int CBS_UNCHECKEDNORMAL = 1;
		public const int CBS_UNCHECKEDHOT = 2;
		public const int CBS_UNCHECKEDPRESSED = 3;
		public const int CBS_UNCHECKEDDISABLED = 4;
		public const int CBS_CHECKEDNORMAL = 5;
		public const int CBS_CHECKEDHOT = 6;
		public const int CBS_CHECKEDPRESSED = 7;
		public const int CBS_CHECKEDDISABLED = 8;
		public const int CBS_MIXEDNORMAL = 9;
		public const int CBS_MIXEDHOT = 10;
		public const int CBS_MIXEDPRESSED = 11;
		public const int CBS_MIXEDDISABLED = 12;
		public const int GBS_NORMAL = 1;
		public const int GBS_DISABLED = 2;
		#endregion

		#region user32
		/// <summary>
		/// These overloads differ only in how wParam and lParam are marshalled: a structure passed
		/// by ref goes as a pointer the control reads and may fill, a string as a pointer to its
		/// characters.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, ref TOOLINFO lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, bool wParam, ref TOOLINFO lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, ref HDITEM lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, ref EDITBALLOONTIP lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, bool wParam, int lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, bool wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, int lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, string lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int SendMessage(HandleRef hWnd, int msg, int wParam, IntPtr lParam);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern IntPtr SendMessage(HandleRef hWnd, int msg, IntPtr wParam, IntPtr lParam);

		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(HandleRef hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags);

		[DllImport("user32.dll")]
		public static extern bool ClientToScreen(IntPtr hWnd, ref POINT point);

		[DllImport("user32.dll")]
		public static extern bool EnableWindow(HandleRef hWnd, bool enable);

		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int GetWindowText(HandleRef hWnd, StringBuilder text, int maxCount);

		/// <summary>
		/// Fills COMBOBOXINFO, whose cbSize the caller sets first, with the handles and rectangles
		/// of the combo box's parts.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool GetComboBoxInfo(HandleRef hWnd, ref COMBOBOXINFO info);

		[DllImport("user32.dll")]
		public static extern bool MessageBeep(uint type);

		/// <summary>
		/// A count of -1 takes the string up to its terminator; with DT_CALCRECT the rectangle is
		/// resized to fit the text instead of drawn into.
		/// </summary>
		[DllImport("user32.dll", CharSet=CharSet.Auto)]
		public static extern int DrawText(HandleRef hdc, string text, int count, ref RECT rect, uint format);

		/// <summary>
		/// The mask and color bitmaps returned in ICONINFO are new GDI objects for the caller to
		/// release with DeleteObject.
		/// </summary>
		[DllImport("user32.dll")]
		public static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO iconInfo);
		#endregion

		#region gdi32
		/// <summary>
		/// Returns the object selected before, which is to be selected back before the device
		/// context is released or the new object deleted.
		/// </summary>
		[DllImport("gdi32.dll")]
		public static extern IntPtr SelectObject(HandleRef hdc, HandleRef hObject);

		[DllImport("gdi32.dll")]
		public static extern bool DeleteObject(HandleRef hObject);

		[DllImport("gdi32.dll")]
		public static extern int SetBkMode(HandleRef hdc, int mode);

		[DllImport("gdi32.dll")]
		public static extern int SetTextColor(HandleRef hdc, COLORREF color);

		[DllImport("gdi32.dll")]
		public static extern int ExcludeClipRect(HandleRef hdc, int left, int top, int right, int bottom);

		[DllImport("gdi32.dll", CharSet=CharSet.Auto)]
		public static extern bool GetTextExtentPoint32(HandleRef hdc, string text, int count, ref Size size);
		#endregion

		#region uxtheme
		/// <summary>
		/// IsThemeActive reports whether the user has a visual style on; IsAppThemed also requires
		/// that this application applies it.
		/// </summary>
		[DllImport("uxtheme.dll")]
		public static extern bool IsThemeActive();

		[DllImport("uxtheme.dll")]
		public static extern bool IsAppThemed();

		/// <summary>
		/// Takes a semicolon-separated list of theme class names, such as BUTTON; the handle
		/// returned is released with CloseThemeData.
		/// </summary>
		[DllImport("uxtheme.dll", CharSet=CharSet.Unicode)]
		public static extern IntPtr OpenThemeData(HandleRef hWnd, string classList);

		[DllImport("uxtheme.dll")]
		public static extern int CloseThemeData(HandleRef hTheme);

		[DllImport("uxtheme.dll")]
		public static extern int DrawThemeBackground(HandleRef hTheme, HandleRef hdc, int partId, int stateId, ref RECT rect, ref RECT clipRect);

		[DllImport("uxtheme.dll")]
		public static extern int DrawThemeBackground(HandleRef hTheme, HandleRef hdc, int partId, int stateId, ref Rectangle rect, ref Rectangle clipRect);

		[DllImport("uxtheme.dll")]
		public static extern int DrawThemeParentBackground(HandleRef hWnd, HandleRef hdc, ref Rectangle rect);

		[DllImport("uxtheme.dll", CharSet=CharSet.Unicode)]
		public static extern int DrawThemeText(HandleRef hTheme, HandleRef hdc, int partId, int stateId, string text, int count, int textFlags, int textFlags2, ref Rectangle rect);
		#endregion

		#region comctl32
		/// <summary>
		/// Fills the version of the loaded comctl32 once cbSize in the structure is set; a major
		/// version of 6 or more marks the themed controls.
		/// </summary>
		[DllImport("comctl32.dll")]
		public static extern int DllGetVersion(ref DLLVERSIONINFO versionInfo);
		#endregion
	}
}
