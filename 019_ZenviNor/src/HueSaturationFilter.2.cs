/*
 * Adjusts ARGB pixels in HSV space with hue, saturation and lightness values kept in an
 * HslFilterSettings item, which the constructor must find among the items it is given. ApplyFilter
 * first records the region bounds. In normal mode it shifts each pixel by the global values and
 * then applies each color range, weighted by the original pixel's hue. In colorize mode it
 * replaces each pixel's hue. "Lightness" acts on the HSV value channel, and alpha is carried
 * through unchanged.
 */
using System;
using ZenviNor;

[MarkedCode]
internal sealed class HueSaturationFilter : ColorBalanceBase
{
    /// <summary>
    /// Every getter and setter reads or writes this object, so it must be set before any of them
    /// runs. FindSettings sets it during construction or throws.
    /// </summary>
    private HslFilterSettings _EffectColorProps;

    /// <summary>
    /// The palette argument is null. FindSettings runs last because on failure it disposes the
    /// filter, including the blocks set just before.
    /// </summary>
    internal HueSaturationFilter(ImageSource a, ColorItem[] b) : base(a, (IColorPalette)null, b) { SetResourceBlocks(b); FindSettings(b); }
    /// <summary>
    /// getter Hue
    /// </summary>
    public short GetHue() { short result = _EffectColorProps.GetHue(); return result; }
    /// <summary>
    /// setter Hue
    /// </summary>
    public void SetHue(short value) { if (value < -180 || value > +180) throw new ArgumentOutOfRangeException(StringTable.GetString(-933795233)); _EffectColorProps.SetHue(value); }
    /// <summary>
    /// getter Saturation
    /// </summary>
    public short GetSaturation() { short result = _EffectColorProps.GetSaturation(); return result; }
    /// <summary>
    /// setter Saturation
    /// </summary>
    public void SetSaturation(short value) { if (value < -100 || value > +100) throw new ArgumentOutOfRangeException(StringTable.GetString(-933795278)); _EffectColorProps.SetSaturation(value); }
    /// <summary>
    /// getter Lightness
    /// </summary>
    public short GetLightness() { short result = _EffectColorProps.GetLightness(); return result; }
    /// <summary>
    /// setter Lightness
    /// </summary>
    public void SetLightness(short value) { if (value < -100 || value > +100) throw new ArgumentOutOfRangeException(StringTable.GetString(-933795074)); _EffectColorProps.SetLightness(value); }
    /// <summary>
    /// getter Colorize
    /// </summary>
    public bool IsColorize() { bool result = _EffectColorProps.IsColorize(); return result; }
    /// <summary>
    /// setter Colorize
    /// </summary>
    public void SetColorize(bool value) { _EffectColorProps.SetColorize(value); }
    /// <summary>
    /// getter ColorRange
    /// </summary>
    public PaletteEntry GetColorRange(int index) { PaletteEntry result = _EffectColorProps.GetColorRanges()[index]; return result; }
    /// <summary>
    /// The pixels array is changed in place and returned together with the unchanged area.
    /// </summary>
    internal override ProcessResult<int[], Rectangle> ApplyFilter(Rectangle area, int[] pixels, Point topLeft, Point bottomRight)
    {
        SetRight(bottomRight.X);
        SetLeft(topLeft.X);
        SetTop(topLeft.Y);
        SetBottom(bottomRight.Y);
        InitializeRegion(new Rectangle(0, 0, area.Width, area.Height), pixels);
        // In this branch AdjustHsl uses pixels[i] before it is overwritten, so ApplyColorRanges
        // still matches ranges against the original pixel's hue.
        if (!IsColorize())
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                int adjusted = AdjustHsl(pixels[i], GetHue(), GetSaturation(), GetLightness());
                pixels[i] = ApplyColorRanges(adjusted, pixels[i]);
            }
        }
        else
        {
            for (int j = 0; j < pixels.Length; j++)
            {
                // The hue is passed as hue + 360, so −180..180 becomes 180..540. Saturation maps
                // as (s − 50)·2 with a floor of −100: −100 and 0 give −100, 50 gives 0, and 100
                // gives 100.
                pixels[j] = Colorize(pixels[j], GetHue() + 360, Math.Max(-100, (GetSaturation() - 50) * 2), GetLightness());
            }
        }
        var result = new ProcessResult<int[], Rectangle>(pixels, area);
        return result;
    }
    /// <summary>
    /// Takes red from bits 16–23, green from bits 8–15 and blue from the low byte. Alpha is
    /// ignored.
    /// </summary>
    private static void ToHsv(int a, out double b, out double c, out double d) { byte r = (byte)(a >> 16); byte g = (byte)(a >> 8); byte bb = (byte)(a); CmykConverter.RgbToHsv(r, g, bb, out b, out c, out d); }
    /// <summary>
    /// Moves channel a toward the pixel's max c when b is positive, or toward its min d when b is
    /// negative, by |b|/100 of the gap. The result is clamped to [d, c]. Example: a=100, c=200,
    /// d=50, b=50 gives 100+100·0.5=150; b=−50 gives 100−50·0.5=75.
    /// </summary>
    private static byte AdjustChannel(byte a, double b, byte c, byte d)
    {
        var factor = b / 100;
        byte delta; if (factor > 0) delta = (byte)(c - a); else delta = (byte)(a - d);
        double value = Math.Max(d, Math.Min(c, a + delta * factor));
        byte ret = Convert.ToByte(value);
        return ret;
    }
    /// <summary>
    /// Moves value a toward 100 for positive b, or toward 0 for negative b, by |b|/100 of the
    /// remaining distance, then clamps to 0..100. Example: a=60, b=50 gives 80; b=−50 gives 30.
    /// </summary>
    private static byte AdjustLightness(double a, double b)
    {
        double range = a;
        if (b > 0) range = 100d - a;
        var factor = b / 100d;
        range = Math.Min(100, Math.Max(0, a + range * factor));
        byte b1 = Convert.ToByte(range);
        return b1;
    }
    /// <summary>
    /// Scales saturation by b/(101−|b|). For a=40 and b=50 this gives 40+40/51·50≈79.2, and b=−50
    /// gives about 0.8. At ±100 it almost always saturates to 100 or drops to 0. Zero saturation
    /// stays zero.
    /// </summary>
    private static double AdjustSaturation(double a, double b)
    {
        var value = a + a / (101d - Math.Abs(b)) * b;
        var clamped = Math.Min(100, Math.Max(0, value));
        double a2 = clamped;
        return a2;
    }
    /// <summary>
    /// a is the already-adjusted color and b is the original. Hue matching uses b, while the
    /// adjustments stack on a, so each matching range acts on the result of the previous one.
    /// </summary>
    private int ApplyColorRanges(int a, int b)
    {
        int result = a;
        ToHsv(b, out double hue, out double saturation, out double value);
        for (int i = 0; i < _EffectColorProps.GetColorRanges().Length; ++i)
        {
            PaletteEntry colorMap = _EffectColorProps.GetColorRanges()[i];
            // A range with all three adjustments zero would change nothing, so it is skipped.
            if (colorMap.GetHue() == 0 && colorMap.GetSaturation() == 0 && colorMap.GetLightness() == 0) continue;
            double h2s;
            if (colorMap.IsInRange(hue))
            {
                // Outside the core range, each adjustment is scaled by the hue weight clamped to
                // 0..1. Inside the core range the full adjustment applies.
                h2s = Math.Max(0, Math.Min(1, colorMap.GetWeight(hue)));
                if (colorMap.IsInCoreRange(hue))
                {
                    result = AdjustColor(result, colorMap.GetHue(), colorMap.GetSaturation(), colorMap.GetLightness());
                    continue;
                }
                result = AdjustColor(result, colorMap.GetHue() * h2s, colorMap.GetSaturation() * h2s, colorMap.GetLightness() * h2s);
            }
        }
        return result;
    }
    /// <summary>
    /// Keeps the pixel's saturation and value, sets the hue to b and keeps the alpha. It then
    /// applies saturation c and lightness d with no hue shift.
    /// </summary>
    private int Colorize(int a, double b, double c, double d)
    {
        ToHsv(a, out double hue, out double saturation, out double value);
        CmykConverter.HsvToRgb(b, saturation, value, out byte r2, out byte g2, out byte b4);
        int d5 = CmykConverter.ToArgb(r2, g2, b4, (byte)(a >> 24));
        int c6 = AdjustHsl(d5, 0, c, d);
        return c6;
    }
    private int AdjustHsl(int a, double b, double c, double d)
    {
        ToHsv(a, out double h, out double s, out double v);
        // C# % keeps the sign, so negative sums are wrapped next. For h=20 and b=−50, −30 becomes
        // 330.
        double hue = (h + b) % 360; double saturation = AdjustSaturation(s, c); double value = AdjustLightness(v, d);
        if (hue < 0) hue = 360 + hue;
        CmykConverter.HsvToRgb(hue, saturation, value, out byte r, out byte g, out byte b4); int a5 = CmykConverter.ToArgb(r, g, b4, (byte)(a >> 24));
        return a5;
    }
    /// <summary>
    /// Applies lightness per RGB channel, relative to the pixel's own min and max. It then shifts
    /// hue and scales saturation in HSV, leaving V as computed after the channel step. Alpha is
    /// preserved.
    /// </summary>
    private int AdjustColor(int a, double b, double c, double d)
    {
        CmykConverter.SplitArgb(a, out byte r, out byte g, out byte bb, out byte a4);
        byte max = Math.Max(bb, Math.Max(r, g));
        byte min = Math.Min(bb, Math.Min(r, g));
        r = AdjustChannel(r, d, max, min);
        g = AdjustChannel(g, d, max, min);
        bb = AdjustChannel(bb, d, max, min);
        CmykConverter.RgbToHsv(r, g, bb, out double h0, out double s0, out double v0);
        double h = (h0 + b) % 360; double s = AdjustSaturation(s0, c); double v = v0;
        if (h < 0) h = 360 + h;
        CmykConverter.HsvToRgb(h, s, v, out r, out g, out bb); int ret = CmykConverter.ToArgb(r, g, bb, a4);
        return ret;
    }
    /// <summary>
    /// If several items are settings, the last one wins. If there are none, the filter disposes
    /// itself and throws ColorModeException.
    /// </summary>
    private void FindSettings(ColorItem[] items)
    {
        foreach (ColorItem a in items)
            if (a is HslFilterSettings)
            {
                _EffectColorProps = (HslFilterSettings)a;
            }
        if (_EffectColorProps == null) { Dispose(); throw new ColorModeException(StringTable.GetString(-933795157)); }
    }
}
