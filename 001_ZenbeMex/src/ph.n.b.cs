/*
 * Converts between 8-bit sRGB channel values and linear-light doubles using the sRGB transfer
 * curve, clamping to 0 below the range and to 1 above it. It also unpacks the red, green and blue
 * bytes of an ARGB integer into linear values and packs them back with an opaque alpha.
 */
using System;











using System.Drawing.Text;

using System.Drawing.Imaging;

using ZenbeMex;

using System.Security.Cryptography;

using System.Security.Cryptography.X509Certificates;

using ZenbeMex.Drawing;

internal static class SrgbConverter
{
    public static double ByteToLinear(int value)
    {
        return SrgbToLinear(value / 255.0);
    }

    public static int LinearToByte(double value)
    {
        return MathUtil.Round(LinearToSrgb(value) * 255.0);
    }

    public static double SrgbToLinear(double value)
    {
        if (value < 0.0)
        {
            return 0.0;
        }
        if (value <= 0.04045)
        {
            return value / 12.92;
        }
        if (value <= 1.0)
        {
            return Math.Pow((value + 0.055) / 1.055, 2.4);
        }
        return 1.0;
    }

    public static double LinearToSrgb(double value)
    {
        if (value < 0.0)
        {
            return 0.0;
        }
        if (value <= 0.0031308)
        {
            return value * 12.92;
        }
        if (value < 1.0)
        {
            return 1.055 * Math.Pow(value, 1.0 / 2.4) - 0.055;
        }
        return 1.0;
    }

    public static double[] UnpackColor(ColorValue color)
    {
        int argb = color.ToArgb();
        double[] components = new double[3];
        // Walks from the lowest byte, so index 2 gets blue, 1 gets green and 0 gets red; the alpha
        // byte is dropped.
        for (int i = 2; i >= 0; i--)
        {
            components[i] = ByteToLinear(argb & 0xFF);
            argb >>= 8;
        }
        return components;
    }

    public static ColorValue PackColor(double[] components)
    {
        // Starting from 255 puts 0xFF in the alpha byte after three shifts. For example, {1, 0, 0}
        // packs to 0xFFFF0000.
        int argb = 255;
        double[] array = components;
        foreach (double component in array)
        {
            argb <<= 8;
            argb |= LinearToByte(component);
        }
        return new ColorValue(argb);
    }
}
