/*
 * Converts between packed 32-bit colour ints, Color2 values and 64-bit values with 16 bits per
 * channel. The array conversions pass null through. Widening repeats each byte into a 16-bit
 * channel, and ReduceTo8 scales each channel back to a byte with rounding.
 */
using System;

internal static class ColorPacking
{
    /// <summary>
    /// Both codes are read once, when the class initialises.
    /// </summary>
    private static readonly int primaryFormat = Color2.wK().jxc();

    private static readonly int secondaryFormat = Color2.u().jxc();

    public static int PrimaryFormat() 
    {
        return ColorPacking.primaryFormat;
    }

    public static int SecondaryFormat() 
    {
        return ColorPacking.secondaryFormat;
    }

    public static Color2[] ToFormats(int[] d)
    {
        if (d == null)
        {
            return null;
        }
        Color2[] array = new Color2[d.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = Color2.d(d[i]);
        }
        return array;
    }

    public static int[] ToCodes(Color2[] d)
    {
        if (d == null)
        {
            return null;
        }
        int[] array = new int[d.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array[i] = d[i].jxc();
        }
        return array;
    }

    /// <summary>
    /// Each byte b becomes (b &lt;&lt; 8) | b, which is b * 257, so 0xFF becomes 0xFFFF and 0x80
    /// becomes 0x8080; the top byte lands in bits 48 to 63.
    /// </summary>
    public static long ExpandTo16(int d)
    {
        int num = d >> 24 & 255;
        int num2 = d >> 16 & 255;
        int num3 = d >> 8 & 255;
        int num4 = d & 255;
        long num5 = num << 8 | num;
        long num6 = num2 << 8 | num2;
        long num7 = num3 << 8 | num3;
        long num8 = num4 << 8 | num4;
        return num5 << 48 | num6 << 32 | num7 << 16 | num8;
    }

    /// <summary>
    /// The bytes are staged in a rotated order, but each pair still reads one 16-bit channel, top
    /// channel first. Each channel v maps to floor(v * 0.003891 + 0.5), about v / 257, so 0xFFFF
    /// gives 255 and 0x8080 gives 128.
    /// </summary>
    public static int ReduceTo8(long d)
    {
        byte[] array = new byte[8];
        array[6] = (byte)(d >> 56);
        array[7] = (byte)(d >> 48);
        array[0] = (byte)(d >> 40);
        array[1] = (byte)(d >> 32);
        array[2] = (byte)(d >> 24);
        array[3] = (byte)(d >> 16);
        array[4] = (byte)(d >> 8);
        array[5] = (byte)d;
        byte b = (byte)Math.Floor(((array[6] << 8) + array[7]) * 0.003891 + 0.5);
        int b2 = (byte)Math.Floor(((array[0] << 8) + array[1]) * 0.003891 + 0.5);
        int num = (byte)Math.Floor(((array[2] << 8) + array[3]) * 0.003891 + 0.5);
        int num2 = (byte)Math.Floor(((array[4] << 8) + array[5]) * 0.003891 + 0.5);
        return b << 24 | b2 << 16 | num << 8 | num2;
    }

    /// <summary>
    /// Applies the same widening as ExpandTo16 to each element; unlike ToFormats and ToCodes, it
    /// does not pass a null array through.
    /// </summary>
    public static long[] ExpandToLongs(int[] d)
    {
        long[] array = new long[d.Length];
        for (int i = 0; i < d.Length; i++)
        {
            int num = d[i] >> 24 & 255;
            long num2 = num << 8 | num;
            array[i] = num2 << 48;
            num = (d[i] >> 16 & 255);
            num2 = num << 8 | num;
            array[i] |= num2 << 32;
            num = (d[i] >> 8 & 255);
            num2 = num << 8 | num;
            array[i] |= num2 << 16;
            num = (d[i] & 255);
            num2 = num << 8 | num;
            array[i] |= num2;
        }
        return array;
    }
}
