/*
 * Decodes one 16-pixel compressed block into ARGB values in the target array. Two RGB565 colors
 * are read and ColorBlender2 derives two more from them, with its mode chosen by whether the first
 * raw value is smaller than the second. A 32-bit word then gives each pixel a 2-bit palette index.
 */
using ZenviNor;
using System;

internal static class BlockDecoder2
{
	public static void DecodeBlock(BufferCursor cursor, int column, int row, Rectangle bounds, int[] target)
	{
		if (cursor == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923689605));
		}
		if (target == null)
		{
			throw new ArgumentNullException(ResourceStrings2.GetString(-923689664));
		}
		Color[] baseColors = ReadBaseColors(cursor);
		int[] pixels = ReadIndices(cursor);
		for (int i = 0; i < 16; i++)
		{
			IntPoint point = CellIndexHelper.CreateCellPoint(column, row, i);
			// Pixels past the image width or height are skipped, so a block on the right or bottom
			// edge writes only its in-range part.
			if (point.GetX() < bounds.Width && point.GetY() < bounds.Height)
			{
				int num = pixels[i];
				Color baseColor = baseColors[num];
				int num2 = CellIndexHelper.ToLinearIndex(point, bounds.Width);
				target[num2] = ColorConverter8.ColorToArgb(baseColor);
			}
		}
	}

	private static Color[] ReadBaseColors(BufferCursor cursor)
	{
		ushort firstValue = cursor.ReadUInt16();
		ushort secondValue = cursor.ReadUInt16();
		Color first = ColorConverter8.Rgb565ToColor(firstValue);
		Color second = ColorConverter8.Rgb565ToColor(secondValue);
		Color third;
		Color fourth;
		ColorBlender2.Blend(firstValue < secondValue, first, second, out third, out fourth);
		return new Color[4] { first, second, third, fourth };
	}

	private static int[] ReadIndices(BufferCursor cursor)
	{
		int num = cursor.ReadInt32();
		int[] array = new int[16];
		for (int i = 0; i < 16; i++)
		{
			// Pixel i takes bits 2i and 2i+1. For the word 0b1110, pixel 0 gets index 2 and pixel
			// 1 gets index 3; the mask also drops sign bits when i is 15.
			array[i] = (num >> 2 * i) & 3;
		}
		return array;
	}
}
