/*
 * Converts colors to and from packed integers and finds the closest entry in a fixed table of such
 * integers. A packed integer holds red in the low byte, green and blue above it, and an inverted
 * alpha in the top byte. ToArgb and FromArgb convert between that form and Uh, and ToPaletteIndex
 * and ToColor chain them with FindNearest and GetPaletteArgb. The static constructor fills the
 * table once, and the shown code only reads it after that.
 */
using System;

internal static class Qua
{
    static Qua()
    {
        PaletteColors = new int[]
        {
            -16777216,
            0,
            16711680,
            16776960,
            65280,
            16711935,
            255,
            65535,
            16777215,
            8388608,
            8421376,
            32768,
            8388736,
            128,
            32896,
            8421504,
            12632256,
        };
    }

    /// <summary>
    /// Indexed by the integer value of Pua, so reordering entries changes which color each Pua
    /// stands for.
    /// </summary>
    private static readonly int[] PaletteColors;

    internal static Pua ToPaletteIndex(Uh color)
    {
        return FindNearest(ToArgb(color));
    }

    internal static Uh ToColor(Pua index)
    {
        return FromArgb(GetPaletteArgb(index));
    }

    internal static Pua FindNearest(int argb)
    {
        // This exact value returns Auto before any distance is measured; it is also the first
        // table entry and the fallback from GetPaletteArgb.
        if (argb == -16777216)
            return Pua.Auto;
        double bestDistance = double.MaxValue;
        Pua bestIndex = Pua.Black;
        for (int index = 0; index < PaletteColors.Length; index++)
        {
            double distance = Distance(PaletteColors[index], argb);
            // Using <= lets a later entry win a tie, so among equally near entries the last one is
            // returned.
            if (distance <= bestDistance)
            {
                bestIndex = (Pua)index;
                bestDistance = distance;
            }
        }

        return bestIndex;
    }

    private static double Distance(int first, int second)
    {
        int red1 = first & 0xff;
        int green1 = (first & 0xff00) >> 8;
        int blue1 = (first & 0xff0000) >> 16;
        int red2 = second & 0xff;
        int green2 = (second & 0xff00) >> 8;
        int blue2 = (second & 0xff0000) >> 16;
        Xi firstColor = new Xi(Uh.Sb(red1, green1, blue1));
        Xi secondColor = new Xi(Uh.Sb(red2, green2, blue2));
        double distance = Math.Abs(firstColor.k() - secondColor.k()) + Math.Abs(firstColor.l() - secondColor.l());
        // The j difference counts only when neither color has equal channels; comparing
        // (128,128,128) with (200,50,50) sums just the k and l differences.
        if (IsGray(red1, green1, blue1) == false && IsGray(red2, green2, blue2) == false)
            distance += Math.Abs(firstColor.j() - secondColor.j());
        return distance;
    }

    private static bool IsGray(int red, int green, int blue)
    {
        return red == green && green == blue;
    }

    internal static int GetPaletteArgb(Pua index)
    {
        if ((int)index < PaletteColors.Length)
            return PaletteColors[(int)index];
        return -16777216;
    }

    internal static int ToArgb(Uh color)
    {
        int result = 0;
        result |= color.Xb();
        result |= color.Yb() << 8;
        result |= color.Zb() << 16;
        // Alpha is inverted before shifting, so alpha 255 leaves the top byte 0 and alpha 0 gives
        // 0xFF; FromArgb reverses this.
        result |= ~color.Wb() << 24;
        return result;
    }

    internal static uint ToColorRef(Uh color)
    {
        if (color.bc())
            return 0xff000000;
        else
            return (uint)(color.Xb() | (color.Yb() << 8) | (color.Zb() << 16));
    }

    internal static Uh FromArgb(int argb)
    {
        int red = argb & 0xff;
        int green = (argb >> 8) & 0xff;
        int blue = (argb >> 16) & 0xff;
        int inverseAlpha = (argb >> 24) & 0xff;
        int alpha = ~inverseAlpha & 0xff;
        return new Uh(alpha, red, green, blue);
    }
}
