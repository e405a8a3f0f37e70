/*
 * Packed ARGB colour arithmetic using fixed-point factors from 0 to 256, where a multiply followed
 * by a right shift of 8 scales by factor/256. AddOne turns a byte amount into such a factor, and
 * MultiplyScaled and BlendPixel apply it. The Lerp and Blend helpers build on those, while
 * ToCmykPacked and DarkenArgb convert to and from packed CMYK.
 */
using System;

internal static class ColorMath
{
    public static byte[] ToBytes(int value)
    {
        return BitConverter.GetBytes(value);
    }

    public static int ComposeArgb(byte alpha, byte red, byte green, byte blue)
    {
        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    /// <summary>
    /// Needs at least four bytes, and is true only if the first four are all zero.
    /// </summary>
    public static bool IsTransparentBytes(byte[] bytes)
    {
        return bytes[0] == 0 && bytes[1] == 0 && bytes[2] == 0 && bytes[3] == 0;
    }

    /// <summary>
    /// Maps 0..255 to 1..256, so a byte of 255 scales exactly: 200 * 256 &gt;&gt; 8 = 200.
    /// </summary>
    public static int AddOne(byte value)
    {
        return value + 1;
    }

    public static int MultiplyScaled(int value, int factor)
    {
        return value * factor >> 8;
    }

    /// <summary>
    /// With target 200, source 100 and amount 128, this gives 100 + (100 * 128 &gt;&gt; 8) = 150.
    /// </summary>
    public static int LerpChannel(int target, int source, int amount)
    {
        return source + MultiplyScaled(target - source, amount);
    }

    public static int LerpArgb(int target, int source, int amount)
    {
        // The unsigned shift stops an alpha of 128 or more from sign-extending into a negative
        // value.
        int alpha = LerpChannel((int)((uint)target >> 24), (int)((uint)source >> 24), amount);
        int red = LerpChannel(target >> 16 & 0xFF, source >> 16 & 0xFF, amount);
        int green = LerpChannel(target >> 8 & 0xFF, source >> 8 & 0xFF, amount);
        int blue = LerpChannel(target & 0xFF, source & 0xFF, amount);
        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    public static int LerpArgbByte(int target, int source, int amount)
    {
        int scaledAmount = AddOne((byte)amount);
        return LerpArgb(target, source, scaledAmount);
    }

    public static void ScalePixelBytes(byte[] source, int sourceOffset, int factor, byte[] target, int targetOffset)
    {
        byte first = source[sourceOffset];
        byte second = source[sourceOffset + 1];
        byte third = source[sourceOffset + 2];
        byte fourth = source[sourceOffset + 3];

        // Each product is cut to 16 bits before the shift, so factors above 257 can wrap.
        target[targetOffset] = (byte)((ushort)(first * factor) >> 8);
        target[targetOffset + 1] = (byte)((ushort)(second * factor) >> 8);
        target[targetOffset + 2] = (byte)((ushort)(third * factor) >> 8);
        target[targetOffset + 3] = (byte)((ushort)(fourth * factor) >> 8);
    }

    public static uint BlendPixel(uint pixel, uint scale)
    {
        const uint Mask = 0x00FF00FFu;
        // Scales two channels per multiply, with bytes 0 and 2 in low and bytes 1 and 3 in high.
        // In high, the early 8-bit shift stands in for the later one. For example, 0xFF804020 at
        // scale 128 gives 0x7F402010.
        uint low = (pixel & Mask) * scale >> 8;
        uint high = (pixel >> 8 & Mask) * scale;
        return low & Mask | high & ~Mask;
    }

    public static int BlendWithAlpha(int foreground, int background)
    {
        // The background is weighted by 256 minus the foreground alpha, then added to the unscaled
        // foreground.
        int inverseAlpha = 255 - (int)((uint)foreground >> 24);
        return foreground + (int)BlendPixel((uint)background, (uint)AddOne((byte)inverseAlpha));
    }

    public static int BlendTwoPixels(int foreground, int background, int amount)
    {
        uint foregroundScale = (uint)AddOne((byte)amount);
        // With amount 255 and an opaque foreground, 255 - 255 = 0 becomes a scale of 1, so the
        // background contributes 0.
        uint backgroundScale = (uint)AddOne((byte)(255 - MultiplyScaled((int)((uint)foreground >> 24), (int)foregroundScale)));
        return (int)(BlendPixel((uint)foreground, foregroundScale) + BlendPixel((uint)background, backgroundScale));
    }

    public static int PremultiplyArgb(int argb)
    {
        int alpha = (int)((uint)argb >> 24);
        int red = argb >> 16 & 0xFF;
        int green = argb >> 8 & 0xFF;
        int blue = argb & 0xFF;
        if (alpha != 255)
        {
            red = MathUtil2.bzon(red, alpha);
            green = MathUtil2.bzon(green, alpha);
            blue = MathUtil2.bzon(blue, alpha);
        }

        return alpha << 24 | red << 16 | green << 8 | blue;
    }

    public static int ToCmykPacked(int argb)
    {
        byte red = (byte)(argb >> 16);
        byte green = (byte)(argb >> 8);
        byte blue = (byte)argb;
        int black = Math.Min(Math.Min(255 - blue, 255 - green), 255 - red);
        // K is 255 minus the largest channel, and pure black returns K alone, which avoids a zero
        // divisor. For example, R 255, G 128, B 0 gives K 0, C 0, M 127, Y 255.
        if (black < 255)
        {
            int cyan = 255 * (255 - red - black) / (255 - black);
            int magenta = 255 * (255 - green - black) / (255 - black);
            int yellow = 255 * (255 - blue - black) / (255 - black);
            return black << 24 | yellow << 16 | magenta << 8 | cyan;
        }

        return black << 24;
    }

    public static int DarkenArgb(int cmyk)
    {
        byte black = (byte)(cmyk >> 24);
        byte yellow = (byte)(cmyk >> 16);
        byte magenta = (byte)(cmyk >> 8);
        byte cyan = (byte)cmyk;
        // -16777216 is 0xFF000000, an opaque alpha. The CMYK example above comes back as R 255, G
        // 128, B 0.
        return -16777216
            | (255 - cyan) * (255 - black) / 255 << 16
            | (255 - magenta) * (255 - black) / 255 << 8
            | (255 - yellow) * (255 - black) / 255;
    }
}
