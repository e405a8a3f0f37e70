/*
 * Maps a flat, row-major pixel index onto bitmap coordinates to read or write single pixels, and
 * turns a color into an integer by formatting R, G and B, joining the three pieces and parsing the
 * result as hexadecimal. ToHexArray walks every row and column, rebuilds the flat index and passes
 * it through GetPixelAt, so the array holds Width × Height values in row order.
 */
using System;
using System.Drawing;
using System.Globalization;

internal sealed class BitmapPixelHelper
{
	public BitmapPixelHelper()
	{
	}

	internal static Color GetPixelAt(Bitmap bitmap, long index)
	{
		// Column is the remainder of index divided by width and row is the quotient.
		// Width 10, index 37 gives y = 3 and x = 7.
		int x = Convert.ToInt32(index % bitmap.Width);
		int y = Convert.ToInt32(index / bitmap.Width);
		// An index at or past Width × Height falls on a row below the bitmap, so gray is returned
		// instead of reading a pixel.
		if (y >= bitmap.Height || x >= bitmap.Width)
		{
			return Color.Gray;
		}
		return bitmap.GetPixel(x, y);
	}

	internal static void SetPixelAt(ref Bitmap bitmap, long index, Color color)
	{
		int x = Convert.ToInt32(index % bitmap.Width);
		int y = Convert.ToInt32(index / bitmap.Width);
		if (x < bitmap.Width && y < bitmap.Height)
		{
			bitmap.SetPixel(x, y, color);
		}
	}

	internal static int ToHexValue(Color color)
	{
		return int.Parse(string.Format(StringTable.GetString(1522876522), color.R) + string.Format(StringTable.GetString(1522876522), color.G) + string.Format(StringTable.GetString(1522876522), color.B), NumberStyles.HexNumber);
	}

	internal static int[] ToHexArray(Bitmap bitmap)
	{
		int[] values = new int[bitmap.Width * bitmap.Height];
		for (int row = 0; row < bitmap.Height; row++)
		{
			for (int column = 0; column < bitmap.Width; column++)
			{
				long index = row * bitmap.Width + column;
				values[index] = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(bitmap, index));
			}
		}
		return values;
	}
}
