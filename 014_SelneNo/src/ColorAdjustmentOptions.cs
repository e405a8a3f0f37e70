/*
 * Keeps nine signed balance values and one flag in a ColorBalanceSettings resource, exposed under
 * this class's own accessor names, and uses them to recolor ARGB32 pixel buffers in place. The
 * constructor hands the resources to the base and then finds the balance resource, so every
 * accessor can rely on it being set. ProcessRegion records the region bounds, passes the pixels to
 * SaveArgb32Pixels and then calls ApplyColorAdjustment. ApplyColorAdjustment groups the nine
 * values per channel, derives an offset, gamma and range per channel in one of two ways chosen by
 * the flag, and remaps every pixel.
 */
using SelneNo;
using System;
using Newtonsoft.Json;

/// <summary>
/// Opt-in serialization writes only members marked with JsonProperty, which here is just the
/// balance resource field.
/// </summary>
[JsonObjectAttribute(MemberSerialization.OptIn)]
[Tag]
internal sealed class ColorAdjustmentOptions : ImageSourceBase
{
    /// <summary>
    /// Assigned by FindBalanceResource during construction; every accessor dereferences it with no
    /// null check.
    /// </summary>
    [JsonPropertyAttribute]
    private ColorBalanceSettings blncResource;

    internal ColorAdjustmentOptions(PsdHeader a, ResourceBase[] b) : base(a, null, b)
    {
        SetResources(b);
        // If no balance resource is found, this call disposes the object and throws, so
        // construction fails.
        FindBalanceResource(b);
    }

    /// <summary>
    /// The flag read here is the preserve-luminosity setting, and it picks ApplyColorAdjustment's
    /// calculation path.
    /// </summary>
    public bool GetColorize()
    {
        return blncResource.GetPreserveLuminosity();
    }

    public void SetColorize(bool a)
    {
        blncResource.SetPreserveLuminosity(a);
    }

    /// <summary>
    /// Hue, Saturation and Lightness map to the shadows fields, Cyan, Magenta and Yellow to the
    /// midtones fields, and Black, Brightness and Contrast to the highlights fields.
    /// </summary>
    public short GetHue()
    {
        return blncResource.GetShadowsCyanRedBalance();
    }

    public void SetHue(short a)
    {
        // The bounds are inclusive: -100 and 100 are stored, while -101 or 101 throw before the
        // resource is touched; every setter below uses the same check.
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312972708));
        }

        blncResource.SetShadowsCyanRedBalance(a);
    }

    public short GetSaturation()
    {
        return blncResource.GetShadowsMagentaGreenBalance();
    }

    public void SetSaturation(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312972642));
        }

        blncResource.SetShadowsMagentaGreenBalance(a);
    }

    public short GetLightness()
    {
        return blncResource.GetShadowsYellowBlueBalance();
    }

    public void SetLightness(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312972605));
        }

        blncResource.SetShadowsYellowBlueBalance(a);
    }

    public short GetCyan()
    {
        return blncResource.GetMidtonesCyanRedBalance();
    }

    public void SetCyan(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312972534));
        }

        blncResource.SetMidtonesCyanRedBalance(a);
    }

    public short GetMagenta()
    {
        return blncResource.GetMidtonesMagentaGreenBalance();
    }

    public void SetMagenta(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312972469));
        }

        blncResource.SetMidtonesMagentaGreenBalance(a);
    }

    public short GetYellow()
    {
        return blncResource.GetMidtonesYellowBlueBalance();
    }

    public void SetYellow(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312972301));
        }

        blncResource.SetMidtonesYellowBlueBalance(a);
    }

    public short GetBlack()
    {
        return blncResource.GetHighlightsCyanRedBalance();
    }

    public void SetBlack(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312973255));
        }

        blncResource.SetHighlightsCyanRedBalance(a);
    }

    public short GetBrightness()
    {
        return blncResource.GetHighlightsMagentaGreenBalance();
    }

    public void SetBrightness(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312973184));
        }

        blncResource.SetHighlightsMagentaGreenBalance(a);
    }

    public short GetContrast()
    {
        return blncResource.GetHighlightsYellowBlueBalance();
    }

    public void SetContrast(short a)
    {
        if (a < -100 || a > 100)
        {
            throw new System.ArgumentOutOfRangeException(StringDecoder.DecodeString(312973142));
        }

        blncResource.SetHighlightsYellowBlueBalance(a);
    }

    /// <summary>
    /// Point c gives left and top and point g gives right and bottom. The buffer goes to
    /// SaveArgb32Pixels before ApplyColorAdjustment rewrites it in place, and the returned pair
    /// holds that same array and the incoming rectangle.
    /// </summary>
    internal override Pair<int[], Rectangle> ProcessRegion(Rectangle a, int[] b, Point c, Point g)
    {
        SetRight(g.X);
        SetLeft(c.X);
        SetTop(c.Y);
        SetBottom(g.Y);
        SaveArgb32Pixels(new Rectangle(0, 0, a.Width, a.Height), b);
        ApplyColorAdjustment(b);
        return new Pair<int[], Rectangle>(b, a);
    }

    internal void ApplyColorAdjustment(int[] a)
    {
        int i;
        CombineFunc<byte, double, double> combine;

        // Cyan-red fields feed red, magenta-green fields feed green and yellow-blue fields feed
        // blue, each with a shadow, a midtone and a highlight term.
        double shadowsRed = GetHue();
        double midtonesRed = GetCyan();
        double highlightsRed = GetBlack();

        double shadowsGreen = GetSaturation();
        double midtonesGreen = GetMagenta();
        double highlightsGreen = GetBrightness();

        double shadowsBlue = GetLightness();
        double midtonesBlue = GetYellow();
        double highlightsBlue = GetContrast();

        double redOffset = shadowsRed;
        double greenOffset = shadowsGreen;
        double blueOffset = shadowsBlue;

        double redGamma;
        double greenGamma;
        double blueGamma;
        double redRange;
        double greenRange;
        double blueRange;

        // With the flag set, the shadow offsets are shifted so the largest becomes 0. For example,
        // shadows of red 20, green -10 and blue 0 give offsets 0, 30 and 20, which combine then
        // subtracts from each channel.
        if (GetColorize())
        {
            NormalizeMidtones(midtonesRed, midtonesGreen, midtonesBlue, out redGamma, out greenGamma, out blueGamma);
            NormalizeShadows(shadowsRed, shadowsGreen, shadowsBlue, out redOffset, out greenOffset, out blueOffset);
            NormalizeHighlights(highlightsRed, highlightsGreen, highlightsBlue, out double redHighlight, out double greenHighlight, out double blueHighlight);
            // GetRange can lower the offset through ref so that the range stays at least 1.
            redRange = GetRange(ref redOffset, redHighlight);
            greenRange = GetRange(ref greenOffset, greenHighlight);
            blueRange = GetRange(ref blueOffset, blueHighlight);
            combine = (byte x, double b) => (double)x - b;
        }
        else
        {
            // With the flag clear, only negative shadows change input values, clipping at 0: a
            // value of 30 with shadow -50 becomes 0, while a positive shadow leaves the value as
            // it is.
            redGamma = GetMidpoint(shadowsRed, midtonesRed, highlightsRed);
            greenGamma = GetMidpoint(shadowsGreen, midtonesGreen, highlightsGreen);
            blueGamma = GetMidpoint(shadowsBlue, midtonesBlue, highlightsBlue);
            redRange = GetSimpleRange(shadowsRed, highlightsRed);
            greenRange = GetSimpleRange(shadowsGreen, highlightsGreen);
            blueRange = GetSimpleRange(shadowsBlue, highlightsBlue);
            combine = (byte x, double b) => b < 0 ? System.Math.Max(x + b, 0d) : x;
        }

        byte r;
        byte gr;
        byte b2;
        for (i = 0; i < a.Length; i++)
        {
            // Alpha is unpacked and repacked unchanged.
            ColorConverter.IntToArgb(a[i], out var red, out var green, out var blue, out var alpha);
            r = ApplyGamma(combine(red, redOffset), redGamma, redRange);
            gr = ApplyGamma(combine(green, greenOffset), greenGamma, greenRange);
            b2 = ApplyGamma(combine(blue, blueOffset), blueGamma, blueRange);
            a[i] = ColorConverter.PackArgb(r, gr, b2, alpha);
        }
    }

    /// <summary>
    /// The range is what remains of 255 after the offset and the highlight. With offset 10 and
    /// highlight 250 that is -5, so the offset is reset to 255 - 250 - 1 = 4 and 1 is returned.
    /// </summary>
    private static double GetRange(ref double a, double b)
    {
        double range = 255d - a - b;
        if (range >= 1d)
        {
            return range;
        }

        a = 255d - b - 1d;
        return 1d;
    }

    /// <summary>
    /// Each input that ties the maximum to within 0.000001 gets half the spread, and the others are
    /// shifted down by that half and by the minimum. For a=20, b=-10, c=0: delta 15, giving 15, -15
    /// and -5.
    /// </summary>
    private static void NormalizeMidtones(double a, double b, double c, out double cca, out double ccb, out double ccc)
    {
        double min;
        double max;
        double delta;
        bool isMaxA;
        bool isMaxB;
        bool isMaxC;
        min = System.Math.Min(a, System.Math.Min(b, c));
        max = System.Math.Max(a, System.Math.Max(b, c));
        delta = (max - min) / 2d;
        isMaxA = System.Math.Abs(a - max) < 0.000001;
        isMaxB = System.Math.Abs(b - max) < 0.000001;
        isMaxC = System.Math.Abs(c - max) < 0.000001;
        cca = (isMaxA) ? delta : a - delta - min;
        ccb = (isMaxB) ? delta : b - delta - min;
        ccc = (isMaxC) ? delta : c - delta - min;
    }

    /// <summary>
    /// All three results are non-negative, and the largest input maps to 0.
    /// </summary>
    private static void NormalizeShadows(double a, double b, double c, out double cch, out double ccl, out double ccm)
    {
        double max = System.Math.Max(a, System.Math.Max(b, c));

        cch = max - a;
        ccl = max - b;
        ccm = max - c;
    }

    /// <summary>
    /// All three results are non-negative, and the smallest input maps to 0.
    /// </summary>
    private static void NormalizeHighlights(double a, double b, double c, out double cia, out double cib, out double cic)
    {
        double min = System.Math.Min(a, System.Math.Min(b, c));

        cia = a - min;
        cib = b - min;
        cic = c - min;
    }

    /// <summary>
    /// Gamma is 2 raised to h/100. The input, floored at 0, is divided by the range, raised to
    /// 1/gamma, scaled to 255, then clamped and truncated. For a 128, c 255 and h 100: sqrt(0.502)
    /// * 255 ≈ 180.7, so 180 is returned.
    /// </summary>
    private static byte ApplyGamma(double a, double h, double c)
    {
        double gamma;
        gamma = System.Math.Pow(2.0, h / 100.0);
        double value = System.Math.Pow(System.Math.Max(a, 0) / c, 1 / gamma) * byte.MaxValue;

        return (byte)Clamp(value, 0, byte.MaxValue);
    }

    /// <summary>
    /// With q -20 and w 30 the result is 205. When both inputs are in -100..100 the result is at
    /// least 55, so ApplyGamma never divides by zero on this path.
    /// </summary>
    private static double GetSimpleRange(double q, double w)
    {
        double e = byte.MaxValue;
        if (w > 0) e -= w;
        if (q < 0) e += q;
        return e;
    }

    /// <summary>
    /// Computes a/2 + s + d/2; for 20, 10 and -40 that is 10 + 10 - 20 = 0.
    /// </summary>
    private static double GetMidpoint(double a, double s, double d)
    {
        double r = a;
        double f = r / 2;
        double g = s;
        double v = f + g;
        double b = d;
        double n = v + b / 2;
        return n;
    }

    private static double Clamp(double v, double min, double max)
    {
        double m = v;

        if (m < min) return min;
        if (m > max) return max;

        return v;
    }

    private void FindBalanceResource(ResourceBase[] a)
    {
        // The loop does not stop at a match, so when there are several balance resources the last
        // one wins.
        foreach (ResourceBase resource in a)
        {
            if (resource is ColorBalanceSettings)
            {
                blncResource = (ColorBalanceSettings)resource;
            }
        }

        if (blncResource == null)
        {
            // Dispose runs before the throw because a constructor that throws leaves the caller no
            // instance to dispose.
            Dispose();
            throw new ResourceException2(StringDecoder.DecodeString(312973102));
        }
    }
}
