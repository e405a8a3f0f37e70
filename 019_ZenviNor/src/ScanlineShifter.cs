/*
 * When the source rect is narrower than the tile, packs rows in place. Each row from 1 on moves
 * from i times the tile stride to i times the packed row length. Overlapping moves go through a
 * scratch buffer.
 */
using System.Collections.Generic;
using ZenviNor;

internal static class ScanlineShifter
{
	public static void ShiftRows(IList<byte> pixels, Rectangle srcRect, RenderOptions6 options, TiffRasterBase formatSource)
	{
		if (srcRect.Width >= formatSource.GetTileWidth())
		{
			return;
		}
		int bitPerPixel = options.GetExportSettings().GetBitsPerPixel();
		int num = srcRect.Left * bitPerPixel / 8;
		// Left 3, Right 10 at 4 bits gives 12 / 8 = 1, then (40 - 1) / 8 - 1 + 1 = 4 bytes.
		int num2 = (srcRect.Right * bitPerPixel - 1) / 8 - num + 1;
		byte[] array = new byte[num2];
		int num3 = pixels.Count / formatSource.GetTileHeight();
		for (int i = 1; i < srcRect.Height; i++)
		{
			int num4 = i * num3;
			int num5 = i * num2;
			if (num5 + num2 <= num4)
			{
				MemoryUtility.CopyList<byte>(pixels, (long)num4, pixels, (long)num5, (long)num2);
			}
			else
			{
				MemoryUtility.CopyList<byte>(pixels, (long)num4, array, 0L, (long)num2);
				MemoryUtility.CopyList<byte>(array, 0L, pixels, (long)num5, (long)num2);
			}
		}
	}
}
