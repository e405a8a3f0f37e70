/*
 * Stores a palette as three planar byte channels, with an optional transparent entry, and answers
 * nearest-color queries through a ColorPalette4 built from the same colors. Constructors take
 * another palette, raw planar bytes or packed ARGB values. An explicitly given transparent index
 * is kept only when it lies within the entry count. GetArgb32Color returns 0 for the transparent
 * entry, and GetNearestColorIndex maps an input of 0 back to it. CreateFrom copies the source's
 * data into fresh arrays.
 */
using System;

/// <summary>
/// Represents a simple color palette.
/// </summary>
[StringValue]
internal sealed partial class IndexedPalette : IIndexedPalette, ZenviNor.IColorPalette
{
    /// <summary>
    /// For n entries, reds occupy [0, n), greens [n, 2n) and blues [2n, 3n); two entries are stored
    /// as r0 r1 g0 g1 b0 b1.
    /// </summary>
    private readonly byte[] data;

    private readonly short transparentIndex;

    private readonly bool hasTransparentIndex;

    private readonly ColorPalette4 nearestColorLookup;

    private readonly bool isCompactPalette;

    public int EntriesCount
    {
        get
        {
            // Integer division drops trailing bytes that do not make a full entry, so 7 bytes
            // count as 2 entries.
            return this.data.Length / 3;
        }
    }

    public int[] Argb32Entries
    {
        get
        {
            int num = data.Length / 3;
            int[] array = new int[num];
            for (int i = 0; i < num; i++)
            {
                // ORing with -16777216 sets the top byte to 0xFF, so r=0x12, g=0x34, b=0x56 gives
                // 0xFF123456; the transparent entry is opaque here too.
                array[i] = -16777216 | (data[i] << 16) | (data[num + i] << 8) | data[num * 2 + i];
            }
            return array;
        }
    }

    public ZenviNor.Color[] Entries
    {
        get
        {
            int num = data.Length / 3;
            ZenviNor.Color[] array = new ZenviNor.Color[num];
            for (int i = 0; i < num; i++)
            {
                ZenviNor.Color color3 = array[i] = ZenviNor.Color.FromArgb(data[i], data[num + i], data[num * 2 + i]);
            }
            return array;
        }
    }

    public bool IsCompactPalette
    {
        get
        {
            return this.isCompactPalette;
        }
    }

    public IndexedPalette(ZenviNor.IColorPalette palette)
    {
        if (palette == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923772387));
        }
        int[] argb32Entries = palette.Argb32Entries;
        // SplitChannels discards the alpha byte of each source entry.
        data = SplitChannels(argb32Entries);
        IIndexedPalette indexedPalette = palette as IIndexedPalette;
        // The source's transparent index is copied only when the source reports one.
        if (indexedPalette != null && indexedPalette.HasAlpha())
        {
            transparentIndex = indexedPalette.__n18f5c295b4362ac42cabf9c6();
            hasTransparentIndex = true;
        }
        // The lookup is built from the original ARGB values, alpha included, while the planes keep
        // only RGB.
        nearestColorLookup = new ColorPalette4(argb32Entries);
        isCompactPalette = palette.IsCompactPalette;
    }

    public IndexedPalette(ZenviNor.IColorPalette palette, short transparentColorIndex)
        : this(palette)
    {
        // An index outside 0 to count−1 is ignored, leaving any transparency inherited from the
        // source palette; with 4 entries, index 4 is ignored.
        if (IsValidIndex(transparentColorIndex, data))
        {
            transparentIndex = transparentColorIndex;
            hasTransparentIndex = true;
        }
    }

    public IndexedPalette(byte[] rawData, bool isCompact)
    {
        if (rawData == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923771934));
        }
        // The array is kept by reference, so later changes by the caller show in the palette, and
        // GetRawData hands back the same array.
        data = rawData;
        // Argb32Entries reads the planes, so data must be assigned first; the lookup then sees
        // only opaque colors.
        nearestColorLookup = new ColorPalette4(Argb32Entries);
        isCompactPalette = isCompact;
    }

    public IndexedPalette(byte[] rawData, short transparentColorIndex, bool isCompact)
        : this(rawData, isCompact)
    {
        if (IsValidIndex(transparentColorIndex, data))
        {
            transparentIndex = transparentColorIndex;
            hasTransparentIndex = true;
        }
    }

    public IndexedPalette(int[] argb32Entries, bool isCompact)
    {
        if (argb32Entries == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923771913));
        }
        data = SplitChannels(argb32Entries);
        nearestColorLookup = new ColorPalette4(argb32Entries);
        isCompactPalette = isCompact;
    }

    public IndexedPalette(ZenviNor.Color[] colors, short transparentColorIndex, bool isCompact)
        : this(colors, isCompact)
    {
        // The index is checked against the planes set by the chained constructor and is dropped
        // when out of range.
        if (IsValidIndex(transparentColorIndex, data))
        {
            transparentIndex = transparentColorIndex;
            hasTransparentIndex = true;
        }
    }

    public int GetSize()
    {
        return this.data.Length;
    }

    public short __n18f5c295b4362ac42cabf9c6()
    {
        return this.transparentIndex;
    }

    public bool HasAlpha()
    {
        return this.hasTransparentIndex;
    }

    public ZenviNor.Color GetBaseColor()
    {
        // Color.Empty is returned when there is no transparent entry; otherwise the color comes
        // from that entry's three plane bytes.
        ZenviNor.Color result = ZenviNor.Color.Empty;
        if (hasTransparentIndex)
        {
            int num = data.Length / 3;
            result = ZenviNor.Color.FromArgb(data[transparentIndex], data[num + transparentIndex], data[num * 2 + transparentIndex]);
        }
        return result;
    }

    public byte[] GetRawData()
    {
        return this.data;
    }

    public static IndexedPalette CreateFrom(ZenviNor.IColorPalette palette, bool isCompact)
    {
        IIndexedPalette indexedPalette = null;
        IndexedPalette result = null;
        // Raw planes are copied into a new array because the raw-data constructor keeps its
        // argument by reference; a null palette falls through and yields null.
        if (palette is IIndexedPalette)
        {
            indexedPalette = palette as IIndexedPalette;
            byte[] array = new byte[indexedPalette.GetSize()];
            indexedPalette.GetRawData().CopyTo(array, 0);
            if (indexedPalette.HasAlpha())
            {
                result = new IndexedPalette(array, indexedPalette.__n18f5c295b4362ac42cabf9c6(), isCompact);
            }
            else
            {
                result = new IndexedPalette(array, isCompact);
            }
        }
        else if (palette != null)
        {
            int[] array2 = new int[palette.EntriesCount];
            palette.Argb32Entries.CopyTo(array2, 0);
            result = new IndexedPalette(array2, isCompact);
        }
        return result;
    }

    public static IndexedPalette CreateFrom(ZenviNor.IColorPalette palette)
    {
        ZenviNor.IColorPalette colorPalette = palette;
        // Compactness comes from the source and is false for null, and that overload still returns
        // null for a null palette.
        bool isCompact = ((palette != null) ? palette.IsCompactPalette : false);
        return IndexedPalette.CreateFrom(colorPalette, isCompact);
    }

    /// <summary>
    /// Returns the index of color entry in color palette which nearest to give color.
    /// </summary>
    public int GetNearestColorIndex(int argb)
    {
        int result;
        // Only an input of exactly 0 maps straight to the transparent entry; any other value,
        // including other fully transparent colors, goes through the nearest-color lookup.
        if (hasTransparentIndex && argb == 0)
        {
            result = transparentIndex;
        }
        else
        {
            result = nearestColorLookup.FindColorIndex(argb);
        }
        return result;
    }

    /// <summary>
    /// Returns the index of color entry in color palette which nearest to give color.
    /// </summary>
    public int GetNearestColorIndex(ZenviNor.Color color)
    {
        return GetNearestColorIndex(color.ToArgb());
    }

    /// <summary>
    /// Gets the argb32 value of a color in the palette.
    /// </summary>
    public int GetArgb32Color(int index)
    {
        int num = data.Length / 3;
        // The valid range is 0 to count−1, so a 16-entry palette accepts 0–15.
        if (index >= num || index < 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923771908), ResourceStrings2.GetString(-923323442));
        }
        int result;
        // The transparent entry yields 0; every other entry yields an opaque value built from the
        // planes.
        if (!hasTransparentIndex || transparentIndex != index)
        {
            result = -16777216 | (data[index] << 16) | (data[num + index] << 8) | data[num * 2 + index];
        }
        else
        {
            result = 0;
        }
        return result;
    }

    public int GetColor(int index)
    {
        int argb32Color = GetArgb32Color(index);
        return argb32Color;
    }

    private static bool IsValidIndex(short index, byte[] rawData)
    {
        int num = rawData.Length / 3;
        return index >= 0 && index < num;
    }

    /// <summary>
    /// Bits 16–23, 8–15 and 0–7 become red, green and blue, so 0x80FF0010 gives r=0xFF, g=0x00,
    /// b=0x10.
    /// </summary>
    private static byte[] SplitChannels(int[] argb32Entries)
    {
        byte[] array = new byte[argb32Entries.Length * 3];
        int num = argb32Entries.Length;
        int num2 = num * 2;
        for (int i = 0; i < argb32Entries.Length; i++)
        {
            int num3 = argb32Entries[i];
            byte b = (byte)(num3 >> 16);
            byte b2 = (byte)(num3 >> 8);
            byte b3 = (byte)num3;
            array[i] = b;
            array[i + num] = b2;
            array[i + num2] = b3;
        }
        return array;
    }
}
