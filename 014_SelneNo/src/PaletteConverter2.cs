/*
 * Prepares palettes for writing. BuildTransparencyList copies the given resources, leaving out any
 * TransparencyIndexRecord, and adds a fresh one when the palette is a RawColorPalette with a
 * transparent color. ToRawPalette returns a RawColorPalette over a planar 768-byte table.
 */
using SelneNo;
using System;
using System.Collections.Generic;

[Tag]
internal sealed class PaletteConverter2
{
	internal static List<PsdResource> BuildTransparencyList(PsdResource[] existingTags, IColorPalette palette, int planarConfiguration)
	{
		List<PsdResource> list = new List<PsdResource>();
		if (existingTags != null)
		{
			foreach (PsdResource val in existingTags)
			{
				if (!(val is TransparencyIndexRecord))
				{
					list.Add(val);
				}
			}
		}
		if (palette is RawColorPalette { HasTransparentColor: not false } rawPalette)
		{
			// A transparent palette with planarConfiguration below 6 is rejected with an
			// ArgumentException.
			if (planarConfiguration < 6)
			{
				throw new ArgumentException(StringDecoder.DecodeString(312533262), StringDecoder.DecodeString(312533209));
			}
			TransparencyIndexRecord transparencyRecord = new TransparencyIndexRecord();
			transparencyRecord.SetTransparencyIndex(rawPalette.TransparentIndex);
			list.Add(transparencyRecord);
		}
		return list;
	}

	internal static IIndexedPalette ToRawPalette(IColorPalette palette)
	{
		RawColorPalette rawPalette = palette as RawColorPalette;
		byte[] array;
		if (palette != null)
		{
			// The existing raw bytes are reused when they are exactly 768 long, or shorter for a
			// compact palette.
			if (rawPalette != null && rawPalette.RawEntries != null && (rawPalette.RawEntriesCount == 768 || (rawPalette.IsCompactPalette && rawPalette.RawEntriesCount < 768)))
			{
				array = rawPalette.RawEntries;
			}
			else
			{
				// The layout is planar: red at 0–255, green at 256–511 and blue at 512–767. Entry
				// 3 of 0xFF102030 gives byte 3 = 0x10, byte 259 = 0x20 and byte 515 = 0x30, and
				// the alpha is dropped.
				array = new byte[768];
				int num = 512;
				int i = 0;
				int[] argb32Entries = palette.Argb32Entries;
				for (; i < argb32Entries.Length; i++)
				{
					int num2 = argb32Entries[i];
					byte b = (byte)((uint)num2 >> 16);
					byte b2 = (byte)((uint)num2 >> 8);
					byte b3 = (byte)num2;
					array[i] = b;
					array[i + 256] = b2;
					array[i + num] = b3;
				}
			}
			if (rawPalette != null && rawPalette.HasTransparentColor)
			{
				return new RawColorPalette(array, rawPalette.TransparentIndex, palette.IsCompactPalette);
			}
			return new RawColorPalette(array, palette.IsCompactPalette);
		}
		// A null palette yields a non-compact RawColorPalette over a new three-byte array.
		return new RawColorPalette(new byte[3], false);
	}
}
