/*
 * Fixed-point helpers for colors packed as 32-bit ARGB integers: packing, linear blending,
 * source-over compositing, alpha premultiplication and conversion to and from a packed CMYK form.
 * Weights 0 to 255 become scales 1 to 256 through ToScale, and scaling multiplies then shifts
 * right by 8, so scale 256 keeps a value and scale 1 clears any channel. ScaleColor scales two
 * channels per multiply and underlies the compositing methods.
 */
using System;

internal static class ColorMath
{
    public static byte[] ToBytes(int value)
    {
        return BitConverter.GetBytes(value);
    }

    public static int Pack(byte alpha, byte red, byte green, byte blue)
    {
        // Alpha lands in the top byte, so Pack(255, 1, 2, 3) is 0xFF010203, a negative int.
        return (alpha << 24) | (red << 16) | (green << 8) | blue;
    }

    public static bool IsZero(byte[] bytes)
    {
        return bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 0 && bytes[3] == 0;
    }

    public static int ToScale(byte value)
    {
        return value + 1;
    }

    public static int Scale(int value, int scale)
    {
        return (value * scale) >> 8;
    }

    public static int LerpChannel(int source, int target, int scale)
    {
        // Moves from target toward source: source 200, target 100, scale 129 gives 100 + (100 *
        // 129 >> 8) = 150.
        return target + ColorMath.Scale(source - target, scale);
    }

    public static int LerpColor(int source, int target, int scale)
    {
        int alpha = ColorMath.LerpChannel(source >>> 24 & 255, target >>> 24 & 255, scale);
        int red = ColorMath.LerpChannel(source >>> 16 & 255, target >>> 16 & 255, scale);
        int green = ColorMath.LerpChannel(source >>> 8 & 255, target >>> 8 & 255, scale);
        int blue = ColorMath.LerpChannel(source & 255, target & 255, scale);
        int result = (alpha << 24) | (red << 16) | (green << 8) | blue;
        return result;
    }

    public static int BlendColor(int source, int target, int weight)
    {
        // Only the low 8 bits of weight count; weight 255 gives scale 256 and returns source
        // unchanged.
        int scale = ColorMath.ToScale((byte) weight);
        return ColorMath.LerpColor(source, target, scale);
    }

    public static void ScalePixel(byte[] source, int sourceIndex, int scale, byte[] target, int targetIndex)
    {
        byte first = source[sourceIndex];
        byte second = source[sourceIndex + 1];
        byte third = source[sourceIndex + 2];
        byte fourth = source[sourceIndex + 3];
        // With scales up to 256 the product fits in 16 bits, e.g. 255 * 256 = 65280, and the shift
        // then yields 0 to 255.
        byte scaledFirst = (byte) ((ushort) (first * scale) >> 8);
        byte scaledSecond = (byte) ((ushort) (second * scale) >> 8);
        byte scaledThird = (byte) ((ushort) (third * scale) >> 8);
        byte scaledFourth = (byte) ((ushort) (fourth * scale) >> 8);
        target[targetIndex] = scaledFirst;
        target[targetIndex + 1] = scaledSecond;
        target[targetIndex + 2] = scaledThird;
        target[targetIndex + 3] = scaledFourth;
    }

    public static uint ScaleColor(uint color, uint scale)
    {
        // The mask picks bytes 0 and 2, and a channel times a scale up to 256 stays in its 16-bit
        // lane, so two channels scale in one multiply; alpha and green are shifted down first and
        // kept by ~mask, which leaves them in place. For 0xFF804020 and scale 128 the result is
        // 0x7F402010.
        uint mask = unchecked((uint) 0xff00ff);
        uint redBlue = ((color & mask) * scale >> 8) & mask;
        uint alphaGreen = (color >> 8) & mask;
        uint scaledAlphaGreen = (alphaGreen * scale);
        uint alphaGreenPart = scaledAlphaGreen & ~mask;
        uint result = redBlue | alphaGreenPart;
        return result;
    }

    public static int SourceOver(int source, int destination)
    {
        // Destination is scaled by 256 minus source alpha and added to source; an opaque source
        // gives scale 1, which clears the destination, so the result is the source.
        return source + (int) ColorMath.ScaleColor((uint) destination, (uint) ColorMath.ToScale((byte) (255 - (source >>> 24))));
    }

    public static int BlendOver(int source, int destination, int weight)
    {
        uint scale = (uint) ColorMath.ToScale((byte) weight);
        // The inverse uses source alpha after weighting: weight 0 gives the source scale 1, which
        // clears it, and the destination scale 256, so the destination comes back unchanged.
        uint inverse = (uint) ColorMath.ToScale((byte) (255 - ColorMath.Scale((byte) (source >>> 24), (int) scale)));
        return (int) (ColorMath.ScaleColor((uint) source, scale) + ColorMath.ScaleColor((uint) destination, inverse));
    }

    public static int Premultiply(int color)
    {
        int alpha = color >>> 24;
        int red = (color >>> 16) & 0xff;
        int green = (color >>> 8) & 0xff;
        int blue = (color & 0xff);
        // Opaque colors skip the multiply and come back as given.
        if (alpha != 255)
        {
            red = FixedPoint.MulRound8(red, alpha);
            green = FixedPoint.MulRound8(green, alpha);
            blue = FixedPoint.MulRound8(blue, alpha);
        }

        return (alpha << 24) | (red << 16) | (green << 8) | blue;
    }

    public static int RgbToCmyk(int color)
    {
        byte red = (byte) (color >> 16);
        byte green = (byte) (color >> 8);
        byte blue = (byte) (color);

        // Black is 255 minus the largest channel, so it reaches 255 only for pure black, the one
        // case that would divide by zero. Pure red gives black 0, cyan 0, magenta 255, yellow 255.
        int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
        if (black < 255)
        {
            int cyan = (255 * (255 - red - black)) / (255 - black);
            int magenta = (255 * (255 - green - black)) / (255 - black);
            int yellow = (255 * (255 - blue - black)) / (255 - black);
            return (black << 24) | (yellow << 16) | (magenta << 8) | cyan;
        }

        return black << 24;
    }

    public static int CmykToRgb(int color)
    {
        byte black = (byte) (color >> 24);
        byte yellow = (byte) (color >> 16);
        byte magenta = (byte) (color >> 8);
        byte cyan = (byte) (color);
        return unchecked((int) 0xff000000) | (((255 - cyan) * (255 - black) / 255) << 16) |
               (((255 - magenta) * (255 - black) / 255) << 8) | ((255 - yellow) * (255 - black) / 255);
    }

    private static bool IsPremultiplied(int color)
    {
        byte alpha = (byte) (color >>> 24);
        if ((color >>> 16 & 255) > alpha)
        {
            return false;
        }

        if ((color >>> 8 & 255) > alpha)
        {
            return false;
        }

        if ((color & 255) > alpha)
        {
            return false;
        }

        return true;
    }

    private static void CheckPremultiplied(int color)
    {
        if (!IsPremultiplied(color))
        {
            throw new ColorRangeException(ResourceCache.Lookup(596876713));
        }
    }
}
