/*
 * Stores a color as an index into the palette of an ObjectTable, accepting indices 0 through 256.
 * The RGB, float, int and Color constructors convert their input to bytes and pick the nearest
 * palette entry by squared distance. Every constructor except the table-only one passes the new
 * index to the table's SetVersion, and so does SetIndex. ToColor reads the palette entry back and
 * returns one fixed fallback color for any index outside 1 to 255. ToString gives indices 0 and
 * 256 fixed names.
 */
using System;
using ZenviNor;

internal sealed class PaletteColor2
{
    // Fields
    private short paletteIndex;
    /// <summary>
    /// Palette source shared with the caller; ToColor reads its entry map and SetIndex reports
    /// changes to it.
    /// </summary>
    private ObjectTable objectTable;

    // Constructors
    public PaletteColor2(byte red, byte green, byte blue, ObjectTable iolayers) : this(iolayers)
    {
        // FindClosestIndex returns a byte, so a matched index is always 0 to 255, never 256; with
        // an empty palette it is 0.
        this.paletteIndex = FindClosestIndex(red, green, blue, iolayers);
        iolayers.SetVersion(this.paletteIndex);
    }

    public PaletteColor2(ObjectTable iolayers)
    {
        this.objectTable = iolayers;
    }

    public PaletteColor2(float red, float green, float blue, ObjectTable iolayers) : this(iolayers)
    {
        // Components are expected in 0 to 1 and scaled by 255 with truncation, so 0.5 becomes
        // 127.5 and then 127.
        this.paletteIndex = FindClosestIndex((byte)(red * 255f), (byte)(green * 255f), (byte)(blue * 255f), iolayers);
        iolayers.SetVersion(this.paletteIndex);
    }

    public PaletteColor2(int red, int green, int blue, ObjectTable iolayers) : this(iolayers)
    {
        // In an unchecked context the casts keep only the low 8 bits, so 300 becomes 44.
        this.paletteIndex = FindClosestIndex((byte)red, (byte)green, (byte)blue, iolayers);
        iolayers.SetVersion(this.paletteIndex);
    }

    public PaletteColor2(ZenviNor.Color color, ObjectTable iolayers) : this(iolayers)
    {
        byte green, blue;
        // Takes bits 16–23, 8–15 and 0–7 of the packed value as red, green and blue. For example,
        // 0x00102030 gives 0x10, 0x20 and 0x30, and the top byte is ignored.
        int num = color.ToArgb();
        byte red = (byte)(num >> 0x10);
        green = (byte)(num >> 8);
        blue = (byte)num;
        this.paletteIndex = FindClosestIndex(red, green, blue, iolayers);
        iolayers.SetVersion(this.paletteIndex);
    }

    public PaletteColor2(short colorIndex, ObjectTable iolayers) : this(iolayers)
    {
        // Accepts 0 through 256 inclusive; anything else throws before the index is stored or
        // SetVersion is called.
        if ((colorIndex < 0) || (colorIndex > 0x100))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923332547));
        }
        this.paletteIndex = colorIndex;
        iolayers.SetVersion(this.paletteIndex);
    }

    // Methods
    public static byte[] GetPaletteBytes(ObjectTable imageOptions)
    {
        ObjectTable options = imageOptions;
        return options.GetKeyBytes();
    }

    /// <summary>
    /// Each FromIndex factory goes through the range-checked short constructor, so it also reports
    /// its index to the table through SetVersion.
    /// </summary>
    public static PaletteColor2 FromIndex5(ObjectTable imageOptions)
    {
        int index = 5;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex0(ObjectTable imageOptions)
    {
        int index = 0;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex256(ObjectTable imageOptions)
    {
        int index = 0x100;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex4(ObjectTable imageOptions)
    {
        int index = 4;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex8(ObjectTable imageOptions)
    {
        int index = 8;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex7(ObjectTable imageOptions)
    {
        int index = 7;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex3(ObjectTable imageOptions)
    {
        int index = 3;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex9(ObjectTable imageOptions)
    {
        int index = 9;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex6(ObjectTable imageOptions)
    {
        int index = 6;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex1(ObjectTable imageOptions)
    {
        int index = 1;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public static PaletteColor2 FromIndex2(ObjectTable imageOptions)
    {
        int index = 2;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    /// <summary>
    /// Uses the same index, 7, as FromIndex7.
    /// </summary>
    public static PaletteColor2 FromIndex7Alt(ObjectTable imageOptions)
    {
        int index = 7;
        ObjectTable options = imageOptions;
        return new PaletteColor2((short)index, options);
    }

    public short GetIndex()
    {
        return this.paletteIndex;
    }

    /// <summary>
    /// Uses the same 0 to 256 range as the short constructor; the index is passed to SetVersion
    /// after it is stored.
    /// </summary>
    public void SetIndex(short index)
    {
        if ((index < 0) || (index > 0x100))
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923334613));
        }
        this.paletteIndex = index;
        this.objectTable.SetVersion(this.paletteIndex);
    }

    public Color2 ToColor()
    {
        return this.ToColor(0xff);
    }

    /// <summary>
    /// Any index outside 1 to 255, including 0 and 256, returns the fixed fallback color with the
    /// given alpha. Otherwise the entry's three bytes are passed in the order TryFindClosest
    /// compares them: red, green, blue. A palette without that index makes the dictionary indexer
    /// throw KeyNotFoundException.
    /// </summary>
    public Color2 ToColor(int alpha)
    {
        if ((this.paletteIndex < 1) || (this.paletteIndex > 0xff))
        {
            return Color2.fgne(alpha, Color2.fgmq());
        }
        byte[] argb = this.objectTable.GetEntryMap()[(byte)this.paletteIndex];
        return Color2.fgne(alpha, argb[0], argb[1], argb[2]);
    }

    /// <summary>
    /// Indices 0 and 256 map to two fixed strings; any other index is formatted as a number in the
    /// current thread's culture.
    /// </summary>
    public override string ToString()
    {
        if (this.paletteIndex == 0)
        {
            return ResourceStrings2.GetString(-923310866);
        }
        if (this.paletteIndex == 256)
        {
            return ResourceStrings2.GetString(-923311332);
        }
        return this.paletteIndex.ToString(System.Threading.Thread.CurrentThread.CurrentCulture);
    }

    /// <summary>
    /// Starts from int.MaxValue so the first palette entry always becomes the candidate; if the
    /// palette is empty the result stays 0.
    /// </summary>
    private static byte FindClosestIndex(byte red, byte green, byte blue, ObjectTable options)
    {
        int lowestDistance = 0x7fffffff;
        byte result = 0;
        TryFindClosest(options.GetEntryMap(), red, green, blue, ref result, ref lowestDistance);
        return result;
    }

    private static bool TryFindClosest(System.Collections.Generic.Dictionary<byte, byte[]> palette, byte red, byte green, byte blue, ref byte foundIndex, ref int lowestDistance)
    {
        bool result = false;
        System.Collections.Generic.Dictionary<byte, byte[]>.KeyCollection.Enumerator enumerator = palette.Keys.GetEnumerator();
        while (enumerator.MoveNext())
        {
            int distance;
            byte idx = enumerator.Current;
            byte[] color = palette[idx];
            // Squared Euclidean distance compared with a strict less-than, so on a tie the entry
            // enumerated first keeps the slot. For example, target (255, 0, 0) against entry (250,
            // 10, 0) gives 25 + 100 + 0 = 125. The largest possible value, 3 × 255², is 195075 and
            // fits in int.
            if ((distance = System.Math.Abs((((red - color[0]) * (red - color[0])) + ((green - color[1]) * (green - color[1]))) + ((blue - color[2]) * (blue - color[2])))) < lowestDistance)
            {
                lowestDistance = distance;
                foundIndex = idx;
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Accepts only 0 to 255, so 256 is rejected here although the constructors accept it. Index 0
    /// returns a new zero-filled three-byte array without reading the palette. Other indices return
    /// the array stored in the map that GetEntryMap returns.
    /// </summary>
    public static byte[] GetPaletteRgb(int idx, ObjectTable options)
    {
        if ((idx > 0xff) || (idx < 0))
        {
            throw new Exception(ResourceStrings2.GetString(-923300763));
        }
        if (idx == 0)
        {
            return new byte[3];
        }
        return options.GetEntryMap()[(byte)idx];
    }
}
