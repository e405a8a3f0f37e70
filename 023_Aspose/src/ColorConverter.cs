/*
 * Splits packed 0xAARRGGBB pixels into separate red, green and blue byte planes and merges them
 * back. It also converts single colours between sRGB bytes and CIE Lab under a D65 white. Split
 * and merge walk only the first width × height entries from index zero and ignore the rectangle's
 * position. A caller can therefore split, change each plane or pass each pixel through Lab, then
 * merge. Alpha does not survive the round trip: split drops it and merge makes every pixel opaque.
 */
using System;
using System.Collections.Generic;

internal static class ColorConverter
{
    public static void SplitChannels(IList<int> source, IntRect sourceRect, out byte[] rComponent, out byte[] gComponent, out byte[] bComponent)
    {
        int count = sourceRect.GetWidth() * sourceRect.GetHeight();
        rComponent = new byte[count];
        gComponent = new byte[count];
        bComponent = new byte[count];
        // Example: 0xFF336699 gives r 0x33, g 0x66, b 0x99; each byte cast keeps only the low
        // eight bits of its shift.
        for (int index = 0; index < count; index++)
        {
            int integer = source[index];
            rComponent[index] = (byte)(integer >> 16);
            gComponent[index] = (byte)(integer >> 8);
            bComponent[index] = (byte)integer;
        }
    }
    /// <summary>
    /// sRGB to CIE Lab under D65: undo the sRGB curve, convert to PELVILIA, divide by the white point,
    /// then apply the Lab function. White gives about L 100, a 0, b 0; black gives L 0.
    /// </summary>
    public static void RgbToLab(byte r, byte g, byte b, out float l, out float a, out float bStar)
    {
        float num = r / 255f;
        float num2 = g / 255f;
        float num3 = b / 255f;
        // Undoes the sRGB transfer curve; values at or below 0.04045 are on the linear segment.
        // Mid-grey 128 gives 0.502, which becomes about 0.216.
        num = num > 0.04045f ? (float)Math.Pow((num + 0.055f) / 1.055f, 2.4000000953674316) : num / 12.92f;
        num2 = num2 > 0.04045f ? (float)Math.Pow((num2 + 0.055f) / 1.055f, 2.4000000953674316) : num2 / 12.92f;
        num3 = num3 > 0.04045f ? (float)Math.Pow((num3 + 0.055f) / 1.055f, 2.4000000953674316) : num3 / 12.92f;
        // Linear RGB to XYZ; the middle row sums to 1, so a grey with linear value v has Y equal
        // to v.
        float num4 = num * 0.4124f + num2 * 0.3576f + num3 * 0.1805f;
        float num5 = num * 0.2126f + num2 * 0.7152f + num3 * 0.0722f;
        float num6 = num * 0.0193f + num2 * 0.1192f + num3 * 0.9505f;
        num4 /= 0.95047f;
        num5 /= 1f;
        num6 /= 1.08883f;
        // 0.008856 and 0.13793103 (16/116) join the cube root to its linear segment near black.
        // For grey 128, f(Y) is about 0.6, so L is about 116 × 0.6 − 16 = 53.6, and a and b come
        // out near 0.
        float num7 = num4 > 0.008856f ? (float)Math.Pow(num4, 0.3333333432674408) : 7.787f * num4 + 0.13793103f;
        float num8 = num5 > 0.008856f ? (float)Math.Pow(num5, 0.3333333432674408) : 7.787f * num5 + 0.13793103f;
        float num9 = num6 > 0.008856f ? (float)Math.Pow(num6, 0.3333333432674408) : 7.787f * num6 + 0.13793103f;
        l = 116f * num8 - 16f;
        a = 500f * (num7 - num8);
        bStar = 200f * (num8 - num9);
    }
    public static void LabToRgb(float l, float a, float bStar, out byte r, out byte g, out byte b)
    {
        float num = (l + 16f) / 116f;
        float num2 = num + a / 500f;
        float num3 = num - bStar / 200f;
        float num4 = num2 * num2 * num2;
        float num5 = num * num * num;
        float num6 = num3 * num3 * num3;
        // Inverse of the Lab function: the cube is used above 0.008856, otherwise the linear
        // segment; X and Z are then scaled back by the white point.
        float num7 = ((num4 > 0.008856f) ? num4 : ((num2 - 0.13793103f) / 7.787f)) * 0.95047f;
        float num8 = (num5 > 0.008856f) ? num5 : ((num - 0.13793103f) / 7.787f);
        float num9 = ((num6 > 0.008856f) ? num6 : ((num3 - 0.13793103f) / 7.787f)) * 1.08883f;
        // XYZ to linear sRGB, using the inverse of the matrix in RgbToLab.
        float num10 = num7 * 3.2406f + num8 * -1.5372f + num9 * -0.4986f;

        float num11 = num7 * -0.9689f + num8 * 1.8758f + num9 * 0.0415f;
        float num12 = num7 * 0.0557f + num8 * -0.204f + num9 * 1.057f;
        // Reapplies the sRGB curve with exponent 1/2.4; negative values take the linear branch, so
        // Math.Pow never gets a negative base.
        num10 = ((num10 > 0.0031308f) ? (1.055f * (float)Math.Pow(num10, 0.4166666567325592) - 0.055f) : (12.92f * num10));
        num11 = ((num11 > 0.0031308f) ? (1.055f * (float)Math.Pow(num11, 0.4166666567325592) - 0.055f) : (12.92f * num11));
        num12 = ((num12 > 0.0031308f) ? (1.055f * (float)Math.Pow(num12, 0.4166666567325592) - 0.055f) : (12.92f * num12));
        // Out-of-gamut values are clamped to 0 to 255 and the cast then truncates, so 127.9
        // becomes 127 and a Lab round trip can land one step low.
        r = (byte)MathHelper2.Clamp(num10 * 255f, 0f, 255f);
        g = (byte)MathHelper2.Clamp(num11 * 255f, 0f, 255f);
        b = (byte)MathHelper2.Clamp(num12 * 255f, 0f, 255f);
    }
    public static void MergeChannels(byte[] rComponent, byte[] gComponent, byte[] bComponent, IList<int> destination, IntRect destinationRect)
    {
        int count = destinationRect.GetWidth() * destinationRect.GetHeight();
        for (int index = 0; index < count; index++)
        {
            // Alpha is forced to 0xFF; each plane must hold at least width × height entries.
            destination[index] = -16777216 | (int)rComponent[index] << 16 | (int)gComponent[index] << 8 | bComponent[index];
        }
    }
}
