/*
 * Represents a color as an index into a palette that is shared through static fields. Constructors
 * that take RGB pick the nearest palette entry, and the index constructor and SetIndex accept 0
 * through 256. LoadPalette and ResetPalette replace the shared palette for every instance, so
 * which index an RGB constructor picks depends on which palette was loaded before the call.
 * Indices 0 and 256 have no palette entry; ToDrawingColor returns White for them and ToString
 * returns decoded text for them.
 */
#nullable enable
using SelneNo;
using System;
using System.Collections.Generic;
using System.Threading;

// noinspection ALL
// ReSharper disable All
#pragma warning disable 1591
[TagAttribute]
internal sealed partial class PaletteColor
{
    private short index;

    public PaletteColor(byte red, byte green, byte blue) => this.index = PaletteColor.FindNearestIndex(red, green, blue);

    /// <summary>
    /// Leaves the index at 0, but resets the shared palette to the defaults for every PaletteColor
    /// as a side effect.
    /// </summary>
    public PaletteColor() => PaletteColor.ResetPalette();

    /// <summary>
    /// Scales each 0–1 channel to 0–255 by multiplying by 255 and truncating; for example, 0.5
    /// becomes 127.
    /// </summary>
    public PaletteColor(float red, float green, float blue) => this.index = PaletteColor.FindNearestIndex((byte)(red * 255f), (byte)(green * 255f), (byte)(blue * 255f));

    public PaletteColor(int red, int green, int blue) => this.index = PaletteColor.FindNearestIndex((byte)red, (byte)green, (byte)blue);

    public PaletteColor(Color color)
    {
        int argb = color.ToArgb();
        // Takes red from bits 16–23, green from bits 8–15 and blue from bits 0–7 of the ARGB
        // value; alpha is ignored.
        this.index = PaletteColor.FindNearestIndex((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
    }

    public PaletteColor(short index)
    {
        if (index < (short)0 || index > (short)256)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312694252));
        }
        this.index = index;
    }

    /// <summary>
    /// Maps a palette index to a three-byte RGB array; the RGB constructors search it and
    /// ToDrawingColor and GetPaletteRgb look entries up in it.
    /// </summary>
    internal static Dictionary<byte, byte[]> Palette = PaletteColor.CreateDefaultPalette();
    internal static byte[] DefaultRgb = new byte[3];

    internal static void LoadPalette(string path)
    {
        try
        {
            // Constructing the loader fills its static PaletteMap and DefaultRgb, which are copied
            // into this class. If anything throws, the catch falls back to the default palette, so
            // a failed load never leaves a partial palette in place.
            new ColorPaletteLoader(path);
            Dictionary<byte, byte[]> paletteMap = ColorPaletteLoader.PaletteMap;
            byte[] defaultRgb = ColorPaletteLoader.DefaultRgb;
            PaletteColor.Palette = paletteMap;
            PaletteColor.DefaultRgb = defaultRgb;
        }
        catch
        {
            PaletteColor.ResetPalette();
        }
    }

    internal static void ResetPalette()
    {
        PaletteColor.Palette = PaletteColor.CreateDefaultPalette();
        PaletteColor.DefaultRgb = new byte[3];
    }

    public static PaletteColor FromIndex5() => new PaletteColor((short)5);

    public static PaletteColor FromIndex0() => new PaletteColor((short)0);

    public static PaletteColor FromIndex256() => new PaletteColor((short)256);

    public static PaletteColor FromIndex4() => new PaletteColor((short)4);

    public static PaletteColor FromIndex8() => new PaletteColor((short)8);

    public static PaletteColor FromIndex7() => new PaletteColor((short)7);

    public static PaletteColor FromIndex3() => new PaletteColor((short)3);

    public static PaletteColor FromIndex9() => new PaletteColor((short)9);

    public static PaletteColor FromIndex6() => new PaletteColor((short)6);

    public static PaletteColor FromIndex1() => new PaletteColor((short)1);

    public static PaletteColor FromIndex2() => new PaletteColor((short)2);

    public static PaletteColor FromIndex255() => new PaletteColor((short)byte.MaxValue);

    public short GetIndex() => this.index;

    public void SetIndex(short value)
    {
        if (value < (short)0 || value > (short)256)
        {
            throw new ArgumentException(StringDecoder.DecodeString(312690325));
        }
        this.index = value;
    }

    public System.Drawing.Color ToDrawingColor()
    {
        if (index < 1 || index > 255)
        {
            return System.Drawing.Color.White;
        }
        // Indices 1 through 255 are looked up directly, so a key missing from a loaded palette
        // throws KeyNotFoundException.
        byte[] numArray = PaletteColor.Palette[(byte)this.index];
        return System.Drawing.Color.FromArgb((int)numArray[0], (int)numArray[1], (int)numArray[2]);
    }

    public override string ToString()
    {
        if ((int)this.index == 0)
        {
            return StringDecoder.DecodeString(312960488);
        }
        if ((int)this.index == 256)
        {
            return StringDecoder.DecodeString(312960506);
        }
        return this.index.ToString((IFormatProvider)Thread.CurrentThread.CurrentCulture);
    }

    private static byte FindNearestIndex(byte red, byte green, byte blue)
    {
        // Finds the minimum squared RGB distance over all palette entries; the largest possible
        // value, 3 * 255 * 255 = 195075, fits in an int. The comparison is strict, so on a tie the
        // first key in enumeration order wins, and an empty palette gives 0.
        int bestDistance = int.MaxValue;
        byte bestKey = 0;
        Dictionary<byte, byte[]> palette = PaletteColor.Palette;
        foreach (byte key in palette.Keys)
        {
            byte[] numArray = palette[key];
            int distance = Math.Abs((((int)red - (int)numArray[0]) * ((int)red - (int)numArray[0])) + (((int)green - (int)numArray[1]) * ((int)green - (int)numArray[1])) + (((int)blue - (int)numArray[2]) * ((int)blue - (int)numArray[2])));
            if (distance < bestDistance)
            {
                bestDistance = distance;
                bestKey = key;
            }
        }
        return bestKey;
    }

    public static byte[] GetPaletteRgb(int index)
    {
        if (index > (int)byte.MaxValue || index < 0)
        {
            throw new Exception(StringDecoder.DecodeString(312960396));
        }
        // Index 0 gets a fresh all-zero array rather than a palette entry; any other index throws
        // KeyNotFoundException if the palette has no such key.
        return index == 0 ? new byte[3] : PaletteColor.Palette[(byte)index];
    }
}
