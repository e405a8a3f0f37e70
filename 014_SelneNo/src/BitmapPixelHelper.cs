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
		// Column and row both come from index divided by width, rounded to nearest, not from a
		// remainder. Width 10, index 37 gives y = 4 and x = 10 - 4 = 6.
		int x = bitmap.Width - Convert.ToInt32(Math.Round((decimal)index / (decimal)bitmap.Width, 0));
		int y = Convert.ToInt32(Math.Round((decimal)index / (decimal)bitmap.Width, 0));
		// Anything outside this check falls back to gray, not an exception.
		if (y >= bitmap.Width || x >= bitmap.Height)
		{
			return Color.Gray;
		}
		return bitmap.GetPixel(x, y);
	}

	internal static void SetPixelAt(ref Bitmap bitmap, long index, Color color)
	{
		int x = bitmap.Width - Convert.ToInt32(Math.Round((decimal)index / (decimal)bitmap.Width, 0));
		int y = Convert.ToInt32(Math.Round((decimal)index / (decimal)bitmap.Width, 0));
		if (x < bitmap.Width && y < bitmap.Height)
		{
			bitmap.SetPixel(x, y, color);
		}
	}

	internal static int ToHexValue(Color color)
	{
		// Each channel is formatted through the same format string, joined in R, G, B order, then
		// read back as one hexadecimal number.
		return int.Parse(string.Format(StringTable.GetString(1522876522), color.R) + string.Format(StringTable.GetString(1522876522), color.G) + string.Format(StringTable.GetString(1522876522), color.B), NumberStyles.HexNumber);
	}

	internal static int[] ToHexArray(Bitmap bitmap)
	{
		int[] values = new int[bitmap.Width * bitmap.Height];
		for (int row = 0; row < bitmap.Height; row++)
		{
			for (int column = 0; column < bitmap.Width; column++)
			{
				// Index is row-major and is mapped back to a position by GetPixelAt.
				long index = row * bitmap.Width + column;
				values[index] = BitmapPixelHelper.ToHexValue(BitmapPixelHelper.GetPixelAt(bitmap, index));
			}
		}
		return values;
	}
}
