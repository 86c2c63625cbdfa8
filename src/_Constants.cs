namespace LanteRia.Components.WindowsUI
{
	/// <summary>
	/// Types of ToolTip icons used by 
	/// <see cref="LanteRia.Components.WindowsUI.EditBalloonToolTip" />.
	/// </summary>
	public enum BalloonIcon
	{
		/// <summary>
		/// No icon.
		/// </summary>
		None = NativeMethods.TTI_NONE,
		/// <summary>
		/// Information icon.
		/// </summary>
		Information = NativeMethods.TTI_INFO,
		/// <summary>
		/// Warning icon.
		/// </summary>
		Warning = NativeMethods.TTI_WARNING,
		/// <summary>
		/// Error icon.
		/// </summary>
		Error = NativeMethods.TTI_ERROR
	}

	/// <summary>
	/// Types of <see cref="LanteRia.Components.WindowsUI.TipLabel" />
	/// image.
	/// </summary>
	public enum TipLabelImageType
	{
		/// <summary>
		/// Information icon.
		/// </summary>
		Information = 0,

		/// <summary>
		/// Warning icon.
		/// </summary>
		Warning = 1,

		/// <summary>
		/// Error icon.
		/// </summary>
		Error = 2,

		/// <summary>
		/// Custom image.
		/// </summary>
		Custom = 3
	}

	/// <summary>
	/// Specifies attributes of rendered text.
	/// </summary>
	public enum TextRenderFormat
	{
		/// <summary>
		/// Top-align the text. (Same as left for single line.)
		/// </summary>
		Top = NativeMethods.DT_TOP,
		/// <summary>
		/// Left-align the text. (Same as top for single line.)
		/// </summary>
		Left = NativeMethods.DT_LEFT,
		/// <summary>
		/// Center the text horizontally.
		/// </summary>
		Center = NativeMethods.DT_CENTER,
		/// <summary>
		/// Right-align the text.
		/// </summary>
		Right = NativeMethods.DT_RIGHT,
		/// <summary>
		/// Center the text vertically. Valid for flat
		/// rectangles (single line only).
		/// </summary>
		VerticalCenter = NativeMethods.DT_VCENTER,
		/// <summary>
		/// Align the text to the bottom of the draw area.
		/// </summary>
		Bottom = NativeMethods.DT_BOTTOM,
		/// <summary>
		/// Break the text to fit the drawing rectangle.
		/// </summary>
		WordBreak = NativeMethods.DT_WORDBREAK,
		/// <summary>
		/// Draw the text as a single line.
		/// </summary>
		SingleLine = NativeMethods.DT_SINGLELINE,
		/// <summary>
		/// Support expanding tabs. Tabs are normally expanded to eight 
		/// characters.
		/// </summary>
		ExpandTabs = NativeMethods.DT_EXPANDTABS,
		/// <summary>
		/// Do not clip the rectangle.
		/// </summary>
		NoClip = NativeMethods.DT_NOCLIP,
		/// <summary>
		/// Right to Left reading text reads from right to left instead
		/// of from left to right.
		/// </summary>
		RightToLeft = NativeMethods.DT_RTLREADING,
		/// <summary>
		/// Do not draw the underline for "&amp;" prefix characters.
		/// </summary>
		HidePrefix = 0x100000
	}

	/// <summary>
	/// The same text attributes as <see cref="TextRenderFormat" />, as the uint flags that the
	/// native DrawText call takes, together with the flag that only measures the text.
	/// </summary>
	internal sealed class RenderTextFormat
	{
		private RenderTextFormat() {}

		public const uint Left = (uint)TextRenderFormat.Left;
		public const uint Center = (uint)TextRenderFormat.Center;
		public const uint Right = (uint)TextRenderFormat.Right;
		public const uint HidePrefix = (uint)TextRenderFormat.HidePrefix;
		/// <summary>
		/// Measures the text into the rectangle instead of drawing it.
		/// </summary>
		public const uint CalculateRectangle = NativeMethods.DT_CALCRECT;
	}

	/// <summary>
	/// Parts of the Button theme class.
	/// </summary>
	internal enum ThemePart
	{
		/// <summary>
		/// The push button.
		/// </summary>
		Button = NativeMethods.BP_PUSHBUTTON
	}
}
