/*
 * Applies a color-balance adjustment to ARGB32 pixels. It uses nine shift values (shadow, midtone
 * and highlight on each of three color axes) and a luminosity flag, all stored in a
 * ColorBalanceBlock taken from the resources at construction. ReadPixelRegion sets the region
 * bounds, fills the pixel array, then runs ApplyColorBalance on it in place. ApplyColorBalance
 * turns the shifts into three values per color channel: a pre-shift curve, a midtone exponent and
 * an input range. It then maps each pixel's red, green and blue through ApplyTone and keeps alpha
 * as it is.
 */
using System;
using SelneNo;

/// <summary>
/// Color balance layer: shifts shadows, midtones and highlights along the
/// cyan-red, magenta-green and yellow-blue axes.
/// </summary>
[Configuration(FormatKind.Binary)]
[Label]
internal sealed class ColorBalanceRasterImage : PsdImageBase
{
    /// <summary>
    /// Holds every tone shift and the luminosity flag, and each getter and setter below delegates
    /// to it. FindColorBalance assigns it in the resource constructor; the parameterless
    /// constructor leaves it unassigned.
    /// </summary>
    [Serialized]
    private ColorBalanceBlock colorBalance;

    [DefaultConstructor]
    private protected ColorBalanceRasterImage()
    {
    }

    internal ColorBalanceRasterImage(PsdHeader header, ImageHeaderBase[] resources)
        : base(header, (IColorPalette)null, resources)
    {
        // SetResources runs before the search, then FindColorBalance picks the block out of the
        // same array. If no block is found, the instance is disposed and an exception is thrown,
        // so this constructor never returns without a block.
        SetResources(resources);
        FindColorBalance(resources);
    }

    public bool GetLuminosityPreserved()
    {
        return colorBalance.GetPreserveLuminosity();
    }

    public void SetLuminosityPreserved(bool value)
    {
        colorBalance.SetPreserveLuminosity(value);
    }

    public short GetShadowCyan()
    {
        return colorBalance.GetShadowCyanRed();
    }

    public void SetShadowCyan(short value)
    {
        // Each setter accepts -100 to 100 inclusive. Outside that range it throws
        // ArgumentOutOfRangeException and leaves the stored value unchanged. The getters return
        // stored values without any check.
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522714613));
        }

        colorBalance.SetShadowCyanRed(value);
    }

    public short GetShadowMagenta()
    {
        return colorBalance.GetShadowMagentaGreen();
    }

    public void SetShadowMagenta(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522714551));
        }

        colorBalance.SetShadowMagentaGreen(value);
    }

    public short GetShadowYellow()
    {
        return colorBalance.GetShadowYellowBlue();
    }

    public void SetShadowYellow(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522714236));
        }

        colorBalance.SetShadowYellowBlue(value);
    }

    public short GetMidtoneCyan()
    {
        return colorBalance.GetMidtoneCyanRed();
    }

    public void SetMidtoneCyan(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522714171));
        }

        colorBalance.SetMidtoneCyanRed(value);
    }

    public short GetMidtoneMagenta()
    {
        return colorBalance.GetMidtoneMagentaGreen();
    }

    public void SetMidtoneMagenta(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522714340));
        }

        colorBalance.SetMidtoneMagentaGreen(value);
    }

    public short GetMidtoneYellow()
    {
        return colorBalance.GetMidtoneYellowBlue();
    }

    public void SetMidtoneYellow(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522714284));
        }

        colorBalance.SetMidtoneYellowBlue(value);
    }

    public short GetHighlightCyan()
    {
        return colorBalance.GetHighlightCyanRed();
    }

    public void SetHighlightCyan(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522712938));
        }

        colorBalance.SetHighlightCyanRed(value);
    }

    public short GetHighlightMagenta()
    {
        return colorBalance.GetHighlightMagentaGreen();
    }

    public void SetHighlightMagenta(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522712849));
        }

        colorBalance.SetHighlightMagentaGreen(value);
    }

    public short GetHighlightYellow()
    {
        return colorBalance.GetHighlightYellowBlue();
    }

    public void SetHighlightYellow(short value)
    {
        if (value < -100 || value > 100)
        {
            throw new ArgumentOutOfRangeException(StringTable.GetString(1522713051));
        }

        colorBalance.SetHighlightYellowBlue(value);
    }

    internal override Pair2<int[], Rectangle> ReadPixelRegion(Rectangle area, int[] pixels, Point startPoint, Point endPoint)
    {
        SetRight(endPoint.X);
        SetLeft(startPoint.X);
        SetTop(startPoint.Y);
        SetBottom(endPoint.Y);
        // Pixels are produced for a rectangle at the origin with the area's size and then adjusted
        // in place. The returned pair holds the same array and the unchanged area.
        SaveArgb32Pixels(new Rectangle(0, 0, area.Width, area.Height), pixels);
        ApplyColorBalance(pixels);
        return new Pair2<int[], Rectangle>(pixels, area);
    }

    internal void ApplyColorBalance(int[] pixels)
    {
        double shadowCyan = GetShadowCyan();
        double midtoneCyan = GetMidtoneCyan();
        double highlightCyan = GetHighlightCyan();
        double shadowMagenta = GetShadowMagenta();
        double midtoneMagenta = GetMidtoneMagenta();
        double highlightMagenta = GetHighlightMagenta();
        double shadowYellow = GetShadowYellow();
        double midtoneYellow = GetMidtoneYellow();
        double highlightYellow = GetHighlightYellow();

        // Cyan-red values drive the red channel, magenta-green drive green, and yellow-blue drive
        // blue. The shadow variables start as the raw shifts and are replaced in the luminosity
        // branch.
        double redShadow = shadowCyan;
        double greenShadow = shadowMagenta;
        double blueShadow = shadowYellow;
        double redMidtone, greenMidtone, blueMidtone;
        double redRange, greenRange, blueRange;
        Combiner<byte, double, double> curve;

        // With luminosity preserved, each tone's shifts are made relative to one another. Midtones
        // are centred on their spread, shadows are measured down from the largest and highlights
        // up from the smallest, so an equal shift on all three axes cancels to zero.
        if (GetLuminosityPreserved())
        {
            SpreadMidtones(midtoneCyan, midtoneMagenta, midtoneYellow, out redMidtone, out greenMidtone, out blueMidtone);
            InvertShadows(shadowCyan, shadowMagenta, shadowYellow, out redShadow, out greenShadow, out blueShadow);
            double redHighlight, greenHighlight, blueHighlight;
            OffsetHighlights(highlightCyan, highlightMagenta, highlightYellow, out redHighlight, out greenHighlight, out blueHighlight);
            // The range is what remains of 0..255 after the shadow and highlight cuts. LimitRange
            // keeps it at least 1 and may lower the shadow shift to do so.
            redRange = LimitRange(ref redShadow, redHighlight);
            greenRange = LimitRange(ref greenShadow, greenHighlight);
            blueRange = LimitRange(ref blueShadow, blueHighlight);
            // Subtracts the shadow shift from every channel value; a negative result is floored at
            // 0 later in ApplyTone.
            curve = (value, shift) => value - shift;
        }
        else
        {
            // Without luminosity, the midtone exponent also takes half of the shadow and half of
            // the highlight shift. For example, shadow 20, midtone 10 and highlight -40 give 10 +
            // 10 - 20 = 0.
            redMidtone = CombineTones(shadowCyan, midtoneCyan, highlightCyan);
            greenMidtone = CombineTones(shadowMagenta, midtoneMagenta, highlightMagenta);
            blueMidtone = CombineTones(shadowYellow, midtoneYellow, highlightYellow);
            redRange = GetRange(shadowCyan, highlightCyan);
            greenRange = GetRange(shadowMagenta, highlightMagenta);
            blueRange = GetRange(shadowYellow, highlightYellow);
            // Only a negative shadow shift darkens here, by adding it and stopping at 0. A
            // positive shadow leaves the value unchanged and acts only through the midtone sum.
            curve = (value, shift) => shift < 0d ? Math.Max(value + shift, 0d) : value;
        }

        for (int i = 0; i < pixels.Length; i++)
        {
            byte red, green, blue, alpha;
            // Alpha passes through untouched, while each color channel goes through the chosen
            // curve and then ApplyTone with its own midtone and range.
            ColorConverter.UnpackArgb(pixels[i], out red, out green, out blue, out alpha);
            byte newRed = ApplyTone(curve(red, redShadow), redMidtone, redRange);
            byte newGreen = ApplyTone(curve(green, greenShadow), greenMidtone, greenRange);
            byte newBlue = ApplyTone(curve(blue, blueShadow), blueMidtone, blueRange);
            pixels[i] = ColorConverter.PackArgb(newRed, newGreen, newBlue, alpha);
        }
    }

    private static double LimitRange(ref double shadow, double highlight)
    {
        // Example: shadow 200 and highlight 100 give a range of -45, so shadow becomes 154 and the
        // range becomes 1. Shadow 20 and highlight 30 give a range of 205 and leave the shadow
        // alone.
        double range = 255d - shadow - highlight;
        if (range >= 1d)
        {
            return range;
        }

        shadow = 255d - highlight - 1d;
        return 1d;
    }

    private static void SpreadMidtones(double cyan, double magenta, double yellow, out double red, out double green, out double blue)
    {
        // Example: cyan 20, magenta 0 and yellow 0 give min 0, max 20 and half 10, so red is 10,
        // green -10 and blue -10. Every channel within 1e-06 of the maximum gets half.
        double min = Math.Min(cyan, Math.Min(magenta, yellow));
        double max = Math.Max(cyan, Math.Max(magenta, yellow));
        double half = (max - min) / 2d;
        bool cyanIsMax = Math.Abs(cyan - max) < 1e-06;
        bool magentaIsMax = Math.Abs(magenta - max) < 1e-06;
        bool yellowIsMax = Math.Abs(yellow - max) < 1e-06;
        red = cyanIsMax ? half : cyan - half - min;
        green = magentaIsMax ? half : magenta - half - min;
        blue = yellowIsMax ? half : yellow - half - min;
    }

    private static void InvertShadows(double cyan, double magenta, double yellow, out double red, out double green, out double blue)
    {
        // Makes every shadow shift non-negative, with the largest input mapped to 0; (10, 0, 0)
        // gives (0, 10, 10).
        double max = Math.Max(cyan, Math.Max(magenta, yellow));
        red = max - cyan;
        green = max - magenta;
        blue = max - yellow;
    }

    private static void OffsetHighlights(double cyan, double magenta, double yellow, out double red, out double green, out double blue)
    {
        // Makes every highlight shift non-negative, with the smallest input mapped to 0; (5, 20,
        // 5) gives (0, 15, 0).
        double min = Math.Min(cyan, Math.Min(magenta, yellow));
        red = cyan - min;
        green = magenta - min;
        blue = yellow - min;
    }

    private static byte ApplyTone(double value, double midtone, double range)
    {
        // The midtone sets gamma to 2^(midtone/100), so 100 doubles it and -100 halves it. The
        // value is floored at 0, divided by the range, raised to 1/gamma, scaled to 255, clamped
        // and truncated. For example, 128 with range 255 and midtone 100 gives about 180.7, stored
        // as 180.
        double gamma = Math.Pow(2d, midtone / 100d);
        return (byte)Clamp(Math.Pow(Math.Max(value, 0d) / range, 1d / gamma) * 255d, 0d, 255d);
    }

    private static double GetRange(double shadow, double highlight)
    {
        // Subtracts a positive highlight and the size of a negative shadow from 255; shadow -30
        // and highlight 40 give 185. Shifts of the other sign leave the range at 255.
        double range = 255d;
        if (highlight > 0d)
        {
            range -= highlight;
        }

        if (shadow < 0d)
        {
            range += shadow;
        }

        return range;
    }

    private static double CombineTones(double shadow, double midtone, double highlight)
    {
        return shadow / 2d + midtone + highlight / 2d;
    }

    private static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }

        if (value > max)
        {
            return max;
        }

        return value;
    }

    private void FindColorBalance(ImageHeaderBase[] resources)
    {
        foreach (ImageHeaderBase resource in resources)
        {
            // When several blocks are present, the last one in the array is kept.
            if (resource is ColorBalanceBlock)
            {
                colorBalance = (ColorBalanceBlock)resource;
            }
        }

        // The half-built instance is disposed before the throw, so no caller receives it.
        if (colorBalance == null)
        {
            Dispose();
            throw new PsdFormatException2(StringTable.GetString(1522712963));
        }
    }
}
