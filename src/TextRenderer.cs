/*
 * Static helper that passes a string and a rectangle to the native DrawText call. It uses whatever
 * font and colors are already selected into the caller's device context, which the caller keeps
 * owning.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace LanteRia.Components.WindowsUI
{
    /// <summary>
    /// Provides methods to draw and measure text strings using GDI. 
    /// This class cannot be inherited.
    /// </summary>
    public sealed class TextRenderer
    {
        #region Constructors
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since its one member is
        /// static.
        /// </summary>
        private TextRenderer()
        {
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Draws the specified text at the specified location with the
        /// specified TextRenderFormat and associated HandleRef.Wrapper.HDC.
        /// </summary>
        /// <param name="hdc">The wrapper HDC for the device context in which to draw the text.</param>
        /// <param name="text">The text to draw.</param>
        /// <param name="boundsRectangle">The bounds of the text.</param>
        /// <param name="formatFlags">Flags to format the text.</param>
        public static void DrawText(IntPtr hdc, string text, Rectangle boundsRectangle, TextRenderFormat formatFlags)
        {
            // RECT takes edges, not a size: bounds at (10, 5) sized 100 by 20 become left 10, top
            // 5, right 110, bottom 25.
            RECT rect = new RECT(boundsRectangle.Left, boundsRectangle.Top, boundsRectangle.Right, boundsRectangle.Bottom);
            HandleRef hdcHandleRef = new HandleRef(hdc, hdc);
            NativeMethods.DrawText(hdcHandleRef, text, text.Length, ref rect, (uint)formatFlags);
        }
        #endregion
    }
}
