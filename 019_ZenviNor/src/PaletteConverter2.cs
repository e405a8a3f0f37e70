/*
 * Prepares palette data for output. BuildPaletteList copies the records, drops any ShortRecord4,
 * and appends a new one carrying the palette's alpha. ConvertPalette turns any palette into an
 * IndexedPalette whose RGB bytes are either the reused raw data or a planar 768-byte table.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

[StringValue]
internal sealed class PaletteConverter2
{
	internal static List<BinaryRecord> BuildPaletteList(BinaryRecord[] objects, IColorPalette palette, int magic)
	{
		List<BinaryRecord> list = new List<BinaryRecord>();
		if (objects != null)
		{
			foreach (BinaryRecord record in objects)
			{
				// Existing ShortRecord4 entries are dropped, so the only one in the result is the
				// one built below.
				if (!(record is ShortRecord4))
				{
					list.Add(record);
				}
			}
		}
		IIndexedPalette indexedPalette = palette as IndexedPalette;
		if (indexedPalette != null && indexedPalette.HasAlpha())
		{
			// Alpha requires magic of at least 6; smaller values throw ArgumentException.
			if (magic < 6)
			{
				throw new ArgumentException(ResourceStrings2.GetString(-923699384), ResourceStrings2.GetString(-923694879));
			}
			ShortRecord4 shortRecord = new ShortRecord4();
			shortRecord.SetShortValue(indexedPalette.GetAlphaValue());
			list.Add(shortRecord);
		}
		return list;
	}

	internal static IIndexedPalette ConvertPalette(IColorPalette palette)
	{
		IIndexedPalette indexedPalette = palette as IndexedPalette;
		byte[] rgb;
		bool isCompact;
		if (palette != null)
		{
			// Raw bytes are reused when they form a full 768-byte table, or a smaller table on a
			// compact palette.
			if (indexedPalette != null && indexedPalette.GetRawData() != null && (indexedPalette.GetSize() == 768 || (indexedPalette.IsCompactPalette && indexedPalette.GetSize() < 768)))
			{
				rgb = indexedPalette.GetRawData();
			}
			else
			{
				// Otherwise the table is built as planar data: reds at 0-255, greens at 256-511
				// and blues at 512-767. For entry 1 = 0xFF112233, the bytes 0x11, 0x22 and 0x33 go
				// to indices 1, 257 and 513.
				rgb = new byte[768];
				int[] argb32Entries = palette.Argb32Entries;
				for (int num = 0; num < argb32Entries.Length; num++)
				{
					int num2 = argb32Entries[num];
					byte b = (byte)(num2 >> 16);
					byte b2 = (byte)(num2 >> 8);
					byte b3 = (byte)num2;
					rgb[num] = b;
					rgb[num + 256] = b2;
					rgb[num + 512] = b3;
				}
			}
			isCompact = palette.IsCompactPalette;
		}
		else
		{
			// A null palette yields a zeroed three-byte table that is marked not compact.
			rgb = new byte[3];
			isCompact = false;
		}
		if (indexedPalette != null && indexedPalette.HasAlpha())
		{
			return new IndexedPalette(rgb, indexedPalette.GetAlphaValue(), isCompact);
		}
		return new IndexedPalette(rgb, isCompact);
	}
}
