/*
 * Stores a CMYK color as four 8-bit components packed into the low 32 bits of a long, with cyan
 * highest and black lowest. A flag separates constructed colors from the default Empty value.
 * FromCmyk validates and packs the components. FromArgb and its array form derive the components
 * from RGB with a complement formula that ignores alpha, and ToRgb, ToRgbArray and ToArgbArray
 * invert that formula with integer arithmetic. The profile variants instead pass normalized
 * components to a ColorTransform built from two profile streams, which by default come from
 * LutResources.
 */
using System;
using System.IO;

[Serializable]
internal struct CmykColor
{
    private static readonly CmykColor empty;

    /// <summary>
    /// This is false only for default instances, so Empty and FromCmyk(0, 0, 0, 0) share a packed
    /// value but differ in equality and hash.
    /// </summary>
    private readonly bool isSet;

    private readonly long value;

    static CmykColor()
    {
        empty = default(CmykColor);
    }

    private CmykColor(long packed)
    {
        value = packed;
        isSet = true;
    }

    public static CmykColor Empty()
    {
        return empty;
    }

    public byte Cyan()
    {
        return (byte)(value >> 24);
    }

    public byte Magenta()
    {
        return (byte)(value >> 16);
    }

    public byte Yellow()
    {
        return (byte)(value >> 8);
    }

    public byte Black()
    {
        return (byte)value;
    }

    public bool IsUnset()
    {
        return !isSet;
    }

    /// <summary>
    /// Any component outside 0 to 255 makes ValidateComponent throw ArgumentOutOfRangeException
    /// before packing.
    /// </summary>
    public static CmykColor FromCmyk(int c, int m, int y, int k)
    {
        CmykColor.ValidateComponent(c, ResourceStrings.GetString(-1405629805));
        CmykColor.ValidateComponent(m, ResourceStrings.GetString(-1405629786));
        CmykColor.ValidateComponent(y, ResourceStrings.GetString(-1405629784));
        CmykColor.ValidateComponent(k, ResourceStrings.GetString(-1405629763));
        return new CmykColor(CmykColor.Pack(c, m, y, k));
    }

    public static CmykColor[] FromArgbArray(int[] argb)
    {
        CmykColor[] array = new CmykColor[argb.Length];
        for (int i = 0; i < argb.Length; i++)
        {
            int blue = argb[i] & 0xFF;
            int green = (argb[i] >> 8) & 0xFF;
            int red = (argb[i] >> 16) & 0xFF;
            int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
            // Pure black makes 255 - black zero, so this branch skips the division and keeps only
            // the black component.
            if (black < 255)
            {
                var cyan = 255 * (255 - red - black) / (255 - black);
                var magenta = 255 * (255 - green - black) / (255 - black);
                var yellow = 255 * (255 - blue - black) / (255 - black);
                array[i] = CmykColor.FromCmyk(cyan, magenta, yellow, black);
            }
            else
            {
                array[i] = CmykColor.FromCmyk(0, 0, 0, black);
            }
        }

        return array;
    }

    public static Color2[] ToRgbArray(CmykColor[] colors)
    {
        var array = new Color2[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            array[i] = Color2.d((255 - colors[i].Cyan()) * (255 - colors[i].Black()) / 255, (255 - colors[i].Magenta()) * (255 - colors[i].Black()) / 255, (255 - colors[i].Yellow()) * (255 - colors[i].Black()) / 255);
        }

        return array;
    }

    public static int[] ToArgbArray(CmykColor[] colors)
    {
        var array = new int[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            // The constant fills the alpha byte with 255, so every result is opaque, with red,
            // green and blue in the lower three bytes.
            array[i] = -16777216 | ((255 - colors[i].Cyan()) * (255 - colors[i].Black()) / 255 << 16) | ((255 - colors[i].Magenta()) * (255 - colors[i].Black()) / 255 << 8) | ((255 - colors[i].Yellow()) * (255 - colors[i].Black()) / 255);
        }

        return array;
    }

    public static CmykColor FromArgb(int argb)
    {
        int blue = argb & 0xFF;
        int green = (argb >> 8) & 0xFF;
        int red = (argb >> 16) & 0xFF;
        // Black is the complement of the brightest channel. For red 255, green 128 and blue 0 it
        // is 0, which gives cyan 0, magenta 255*127/255 = 127 and yellow 255. Results stay within
        // 0 to 255 because black never exceeds 255 minus any channel.
        int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
        if (black < 255)
        {
            var cyan = 255 * (255 - red - black) / (255 - black);
            var magenta = 255 * (255 - green - black) / (255 - black);
            var yellow = 255 * (255 - blue - black) / (255 - black);
            return CmykColor.FromCmyk(cyan, magenta, yellow, black);
        }

        return CmykColor.FromCmyk(0, 0, 0, black);
    }

    public static Color2 ToRgb(CmykColor color)
    {
        // Each channel is (255 - component) * (255 - black) / 255 with truncating division, so
        // cyan 0, magenta 127, yellow 255 and black 0 give back red 255, green 128 and blue 0.
        return Color2.d((255 - color.Cyan()) * (255 - color.Black()) / 255, (255 - color.Magenta()) * (255 - color.Black()) / 255, (255 - color.Yellow()) * (255 - color.Black()) / 255);
    }

    public static Color2[] ToRgbArrayUsingDefaultProfiles(CmykColor[] colors)
    {
        return CmykColor.ToRgbArrayUsingProfiles(colors, LutResources.LoadPrimaryLut().lht(), LutResources.LoadSecondaryLut().lht());
    }

    public static Color2 ToRgbUsingDefaultProfiles(CmykColor color)
    {
        return CmykColor.ToRgbUsingProfiles(color, LutResources.LoadPrimaryLut().lht(), LutResources.LoadSecondaryLut().lht());
    }

    public static Color2[] ToRgbArrayUsingProfiles(CmykColor[] colors, Stream sourceProfile, Stream targetProfile)
    {
        // A new ColorTransform is built on each call, and the two buffers are reused for every
        // color in the loop.
        var r = new ColorTransform(sourceProfile, targetProfile);
        var array = new double[3];
        var array2 = new double[4];
        var array3 = new Color2[colors.Length];
        for (int i = 0; i < colors.Length; i++)
        {
            long packed = colors[i].ToPackedLong();
            // Components go in as 0..1 in cyan, magenta, yellow, black order. The three values
            // written back are multiplied by 255 and truncated by the byte cast.
            array2[0] = (double)((packed >> 24) & 0xFF) / 255.0;
            array2[1] = (double)((packed >> 16) & 0xFF) / 255.0;
            array2[2] = (double)((packed >> 8) & 0xFF) / 255.0;
            array2[3] = (double)(packed & 0xFF) / 255.0;

            r.d(array2, array);
            array3[i] = Color2.d((byte)(array[0] * 255.0), (byte)(array[1] * 255.0), (byte)(array[2] * 255.0));
        }

        return array3;
    }

    public static Color2 ToRgbUsingProfiles(CmykColor color, Stream sourceProfile, Stream targetProfile)
    {
        var r = new ColorTransform(sourceProfile, targetProfile);
        var array = new double[3];
        var array2 = new double[4];

        long packed = color.ToPackedLong();
        array2[0] = (double)((packed >> 24) & 0xFF) / 255.0;
        array2[1] = (double)((packed >> 16) & 0xFF) / 255.0;
        array2[2] = (double)((packed >> 8) & 0xFF) / 255.0;
        array2[3] = (double)(packed & 0xFF) / 255.0;

        r.d(array2, array);
        return Color2.d((byte)(array[0] * 255.0), (byte)(array[1] * 255.0), (byte)(array[2] * 255.0));
    }

    public override int GetHashCode()
    {
        return value.GetHashCode() ^ isSet.GetHashCode();
    }

    /// <summary>
    /// ValueType.Equals compares fields, so two colors are equal only when both the packed value
    /// and the set flag match, which is consistent with GetHashCode.
    /// </summary>
    public override bool Equals(object obj)
    {
        return base.Equals(obj);
    }

    public long ToPackedLong()
    {
        return value;
    }

    private static void ValidateComponent(int component, string parameterName)
    {
        if (component < 0 || component > 255)
        {
            throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405629759));
        }
    }

    private static long Pack(int c, int m, int y, int k)
    {
        // Shifting unsigned values keeps a cyan of 255 in bit 31 as a positive long, so packed
        // values span 0 to 4294967295.
        return (long)(((uint)c << 24) | ((uint)m << 16) | ((uint)y << 8) | (uint)k) & 4294967295L;
    }
}
