/*
 * Turns an 8-byte bit pattern into a fill. A null or all-ones pattern gives solid foreground, an
 * all-zero pattern gives solid background, and anything else is rendered into an 8x8 PNG that is
 * tiled as a brush.
 */
using System.Drawing.Drawing2D;
using System.IO;
using ZenbeMex;

internal static class PatternBrushFactory
{
	public static FillSource2 CreateBrush(byte[] pattern, ColorValue2 background, ColorValue2 foreground)
	{
		// An empty array passes AllBytesEqual trivially and therefore yields the foreground fill.
		if (pattern == null || AllBytesEqual(pattern, 255))
		{
			return new SolidFill(foreground);
		}
		if (AllBytesEqual(pattern, 0))
		{
			return new SolidFill(background);
		}
		return new BrushTarget(RenderPattern(pattern, background, foreground), WrapMode.Tile);
	}

	private static byte[] RenderPattern(byte[] pattern, ColorValue2 background, ColorValue2 foreground)
	{
		using (Bitmap2 bitmap = new Bitmap2(8, 8))
		{
			for (int i = 0; i < 8; i++)
			{
				for (int j = 0; j < 8; j++)
				{
					// Row i comes from pattern[i], with the most significant bit at column 0. For
					// example, 0x80 paints only pixel 0 of that row in the foreground colour.
					ColorValue2 color = (((pattern[i] & (128 >> j)) > 0) ? foreground : background);
					bitmap.cvfz(j, i, color);
				}
			}
			MemoryStream memoryStream = new MemoryStream();
			bitmap.cvfz(memoryStream, ImageFormat3.Png);
			return StreamUtil.ReadAllBytes(memoryStream);
		}
	}

	private static bool AllBytesEqual(byte[] data, byte value)
	{
		for (int i = 0; i < data.Length; i++)
		{
			if (data[i] != value)
			{
				return false;
			}
		}
		return true;
	}
}
