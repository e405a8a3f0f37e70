/*
 * Helpers that convert an image color palette into an indexed palette and build the resource
 * records written with it. ConvertPalette stores palette data as three planes of 256 bytes each.
 * BuildPaletteEntries replaces any existing transparency count record with a new one when the
 * palette has alpha.
 */
using System;
using System.Collections.Generic;
using SelneNo;

[Label]
internal sealed class PaletteUtils
{
    public PaletteUtils()
    {
    }

    internal static List<BinaryRecord> BuildPaletteEntries(BinaryRecord[] resources, IColorPalette palette, int bitsPerSample)
    {
        var list = new List<BinaryRecord>();
        IIndexedPalette ph;
        // Existing ShortValueRecord entries are dropped so that at most one is added below.
        if (resources != null)
            foreach (var resource in resources)
                if (!(resource is ShortValueRecord))
                    list.Add(resource);

        ph = palette as IndexedPalette;
        if (ph != null && ph.GetHasAlpha())
        {
            // Transparency needs at least 6 bits per sample. Fewer throws, even though other
            // entries were already gathered.
            if (bitsPerSample < 6)
                throw new ArgumentException("Transparency mask can't be used with bitsPerSample < 6", "serializationOptions");
            var transparencyMaskBlock = new ShortValueRecord();
            transparencyMaskBlock.SetValue(ph.GetCount());
            list.Add(transparencyMaskBlock);
        }

        return list;
    }

    internal static IIndexedPalette ConvertPalette(IColorPalette palette)
    {
        IIndexedPalette indexedPalette = palette as IndexedPalette;
        byte[] data;
        bool compactPalette;
        IIndexedPalette result;
        if (palette != null)
        {
            // Existing data is reused when it is a full 768 bytes, or when it is compact and
            // shorter. Otherwise the planes are rebuilt from the ARGB entries.
            if (indexedPalette != null && indexedPalette.GetData() != null
                && (indexedPalette.GetIndex() == 768 || (indexedPalette.IsCompactPalette && indexedPalette.GetIndex() < 768)))
            {
                data = indexedPalette.GetData();
            }
            else
            {
                data = new byte[768];
                var argb32Entries = palette.Argb32Entries;
                int offset2 = 512;
                // Planar layout: red at index, green at index+256, blue at index+512. For example,
                // 0xFF336699 at index 2 gives data[2]=0x33, data[258]=0x66 and data[514]=0x99.
                // Alpha is dropped.
                for (var index = 0; index < argb32Entries.Length; index++)
                {
                    var value = argb32Entries[index];
                    var red = (byte)(value >> 16);
                    var green = (byte)(value >> 8);
                    var blue = (byte)value;
                    data[index] = red;
                    data[index + 256] = green;
                    data[index + offset2] = blue;
                }
            }
            compactPalette = palette.IsCompactPalette;
        }
        else
        {
            // A null palette becomes a 3-byte zeroed, non-compact palette.
            data = new byte[3];
            compactPalette = false;
        }

        // Only an indexed palette with alpha passes its count on to the new palette.
        if (indexedPalette != null && indexedPalette.GetHasAlpha())
        {
            result = new IndexedPalette(data, indexedPalette.GetCount(), compactPalette);
        }
        else
        {
            result = new IndexedPalette(data, compactPalette);
        }
        return result;
    }
}
