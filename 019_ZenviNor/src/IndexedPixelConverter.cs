/*
 * Expands palette indexes into ARGB pixels through GetPalette, row by row over the area's width
 * and height, and throws if no palette is set.
 */
using System;
using System.Runtime.CompilerServices;
using ZenviNor;

internal sealed class IndexedPixelConverter : BitmapRenderer
{
	[SpecialName]
	public override bool GetIsEmpty()
	{
		return false;
	}

	public override void __n79bafe6f645ec60b09ddf84a(int[] pixels, byte[] indexes, Rectangle area, int stride)
	{
		if (GetPalette() == null)
		{
			throw new NotSupportedException(ResourceStrings2.GetString(-923689510));
		}
		int position = 0;
		int width = area.Width;
		int height = area.Height;
		for (int i = 0; i < height; i++)
		{
			// Each row starts at stride times its row number, so padding bytes past the width are
			// skipped, while the output pixels are packed with no gaps.
			int source = stride * i;
			for (int j = 0; j < width; j++)
			{
				pixels[position++] = GetPalette().GetArgb32Color(indexes[source++]);
			}
		}
	}
}
