/*
 * Static colour and icon helpers. Rgb packs red, green and blue into one integer with red in the
 * low byte. IconToAlphaBitmap turns an icon into a Bitmap, keeping partial transparency when the
 * icon's 32-bit colour bitmap really uses alpha, and otherwise falls back to Icon.ToBitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace LanteRia.Components.WindowsUI
{
	public sealed class GdiHelpers
	{
		/// <summary>
		/// The private constructor stops the class from being instantiated.
		/// </summary>
		private GdiHelpers() {}

		public static int Rgb(int red, int green, int blue)
		{
			// Values are clamped only from above, so negative values pass through. Rgb(300, 128,
			// 0) gives 255 + 128*256 = 33023.
			if (red > 255) red = 255;
			if (green > 255) green = 255;
			if (blue > 255) blue = 255;

			return (blue*65536) + (green*256) + red; 
		}

		public static Bitmap IconToAlphaBitmap(Icon icon)
		{
			// Get icon information (it has color and mask bitmaps)
			ICONINFO iconInfo = new ICONINFO();
			NativeMethods.GetIconInfo(icon.Handle, out iconInfo);

			// Create a bitmap from the color bitmap (it has an alpha channel but initially all opaque items)
			Bitmap bitmap = Image.FromHbitmap(iconInfo.hbmColor);

			// Delete icon bitmaps from memory
			NativeMethods.DeleteObject(new HandleRef(null, iconInfo.hbmColor));
			NativeMethods.DeleteObject(new HandleRef(null, iconInfo.hbmMask));

			// If the color bitmap can't store each pixel in at least 32 bits (i.e. 4 bytes)
			if (Image.GetPixelFormatSize(bitmap.PixelFormat) < 32)
			{
				bitmap.Dispose();
				return icon.ToBitmap();
			}

			// Prepare to check if the bitmap really has an alpha channel
			BitmapData bitmapData;
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			bitmapData = bitmap.LockBits(rect, ImageLockMode.ReadOnly, bitmap.PixelFormat);
			// Reads the locked pixel data again as 32bpp ARGB, so that its alpha values are kept.
			Bitmap tempBitmap = new Bitmap(bitmapData.Width, bitmapData.Height, bitmapData.Stride, PixelFormat.Format32bppArgb, bitmapData.Scan0);
			bool hasAlpha = false;

			// For each pixel, till found one whose alpha channel isn't 0
			for(int y = 0; y <= bitmapData.Height - 1; y++)
			{
				for(int x = 0; x <= bitmapData.Width - 1; x++)
				{
					Color pixelColor = Color.FromArgb(Marshal.ReadInt32(bitmapData.Scan0, (bitmapData.Stride * y) + (4 * x)));
	
					// Only alpha strictly between 0 and 255 counts; pixels that are fully clear or
					// fully opaque do not prove real alpha.
					if (pixelColor.A > 0 & pixelColor.A < 255)
					{
						hasAlpha = true;
						break;
					}
				}

				if (hasAlpha)
					break;
			}
 
			// Restore pixel data
			bitmap.UnlockBits(bitmapData);

			// With real alpha, a copy of the ARGB view is returned; otherwise the icon's own
			// conversion is used. The bitmaps it was made from are then disposed.
			Bitmap result;
			if (hasAlpha)
				result = new Bitmap(tempBitmap);
			else
				using (Bitmap converted = icon.ToBitmap())
					result = new Bitmap(converted);
			tempBitmap.Dispose();
			bitmap.Dispose();
			return result;
		}
	}
}
