/*
 * Declares the structures passed to native Windows calls. Each uses sequential layout, so field
 * order and types must stay as declared for the native side to read them.
 */
using System;
using System.Runtime.InteropServices;

namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Represents the method that handles a sort event.
	/// </summary>
	internal delegate void SortEventHandler(object sender, SortEventArgs e);

	[StructLayout(LayoutKind.Sequential)]
	internal struct POINT
	{
		public int x;
		public int y;
	}

	/// <summary>
	/// CharSet.Auto marshals lpszText in the platform's default character set.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
	internal struct TOOLINFO
	{
		public int cbSize;
		public int uFlags;
		public IntPtr hwnd;
		public IntPtr uId;
		public RECT rect;
		public IntPtr hinst;
		public string lpszText;
		public IntPtr lParam;
	}

	public enum DataProvider
	{
		Sql, Jet,
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct COLORREF
	{
		public byte r;
		public byte g;
		public byte b;
		/// <summary>
		/// Padding byte that keeps the struct four bytes long, with red in the lowest byte.
		/// </summary>
		byte unused;

	}
	[StructLayout(LayoutKind.Sequential)]
	internal struct COMBOBOXINFO
	{
		public int cbSize;
		public RECT rcItem;
		public RECT rcButton;
		public int stateButton;
		public IntPtr hwndCombo;
		public IntPtr hwndEdit;
		public IntPtr hwndList;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct DLLVERSIONINFO
	{
		/// <summary>
		/// The caller sets cbSize to Marshal.SizeOf of the struct before the call, as
		/// IsAppUsingComCtrl6 does; the native side then fills the version fields.
		/// </summary>
		public int cbSize;
		public int dwMajorVersion;
		public int dwMinorVersion;
		public int dwBuildNumber;
		public int dwPlatformID;
	}

	[StructLayout(LayoutKind.Sequential), CLSCompliant(false)]
	internal struct EDITBALLOONTIP
	{
		public int cbStruct;
		/// <summary>
		/// Title and text are marshaled as wide strings whatever the character set.
		/// </summary>
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
		public string pszTitle;
		[MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)]
		public string pszText;
		public int ttiIcon;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct HDITEM
	{
		public int mask;
		public int cxy;
		[MarshalAs(UnmanagedType.LPTStr)]
		public string pszText;
		public IntPtr hbm;
		public int cchTextMax;
		public int fmt;
		public int lParam;
		public int iImage;
		public int iOrder;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct ICONINFO
	{
		public bool fIcon;
		public int xHotspot;
		public int yHotspot;
		public IntPtr hbmMask;
		public IntPtr hbmColor;
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct NOTIFYICONDATA
	{
		public int cbSize;
		public IntPtr hWnd;
		public int uID;
		public int uFlags;
		public int uCallbackMessage;
		public IntPtr hIcon;
		/// <summary>
		/// Fixed-size inline buffers of 128, 256 and 64 characters; longer strings are cut to fit,
		/// and these sizes count toward Marshal.SizeOf.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=128)]
		public string szTip;
		public int dwState;
		public int dwStateMask;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=256)]
		public string szInfo;
		public int uTimeoutAndVersion;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst=64)]
		public string szInfoTitle;
		/// <summary>
		/// Declared with the BalloonIcon enum, so its values are the tooltip icon constants.
		/// </summary>
		public BalloonIcon dwInfoFlags;
	}

	/// <summary>
	/// A rectangle given by its edges, as the native calls take it.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct RECT
	{
		public int left;
		public int top;
		public int right;
		public int bottom;

		public RECT(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}

	[StructLayout(LayoutKind.Sequential)]
	internal struct TPMPARAMS
	{
		public int cbSize;        
		public int rcExclude_left;
		public int rcExclude_top;
		public int rcExclude_right;
		public int rcExclude_bottom;
	}
}
