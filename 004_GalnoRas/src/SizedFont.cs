/*
 * Binds a font file to a style and point size and answers measurements from one IFloatAccessor,
 * which SetMetrics may supply once or GetMetrics creates on first use as GdiMetrics or
 * InterpolatingNode depending on useInterpolation. Integer results come from
 * UnitConverter5.PointsToMilliPoints, and four of them are cached in fields where -1 means not yet
 * computed. Scale multiplies the accessor's ascent, descent and line spacing and the size, then
 * clears those caches and the italic transform so they are rebuilt from the new values. WithSize
 * instead builds a fresh instance whose accessor is created anew.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

internal sealed class SizedFont
{
    private readonly FontDescriptor2 font;
    private readonly FontStyle style;
    private float size;
    private IFloatAccessor metrics;
    private readonly bool useInterpolation;
    private readonly bool metricsOption;
    private readonly bool gdiOption;
    private readonly float horizontalScale;
    private readonly float verticalScale;
    private GridMetrics italicTransform;
    /// <summary>
    /// These caches are filled on first request and reset only by Scale; a computed value of
    /// exactly -1 is indistinguishable from unset and is recomputed on each call.
    /// </summary>
    private int roundedLineHeight = -1;
    private int cachedLineSpacing = -1;
    private int roundedAscent = -1;
    private int roundedDescent = -1;

    public SizedFont(float size, FontStyle style, FontDescriptor2 trueTypeFont, bool useInterpolation, bool metricsOption, bool gdiOption)
    {
        if (trueTypeFont == null)
        {
            throw new ArgumentNullException("trueTypeFont");
        }
        font = trueTypeFont;
        this.size = size;
        this.style = style;
        this.useInterpolation = useInterpolation;
        this.metricsOption = metricsOption;
        this.gdiOption = gdiOption;
        // Both scales are fixed here from the font file and are not touched by Scale. With GetMaxX
        // 2048 and GetUnitsPerEm 1024, horizontalScale is 2 * 2048 / 1024 = 4; verticalScale
        // divides half of GetMaxX by the advance of glyph 32, e.g. 1024 / 512 = 2.
        horizontalScale = 2f * font.GetMaxX() / font.GetUnitsPerEm();
        verticalScale = font.GetMaxX() / 2f / font.GetGlyphAdvance(32);
    }

    /// <summary>
    /// Must run before any measurement, because GetMetrics stores the accessor it creates and a
    /// later SetMetrics then throws InvalidOperationException.
    /// </summary>
    public void SetMetrics(IFloatAccessor metrics)
    {
        if (metrics == null)
        {
            throw new ArgumentNullException("metrics");
        }
        if (this.metrics != null)
        {
            throw new InvalidOperationException("Font metrics already initialized.");
        }
        this.metrics = metrics;
    }

    /// <summary>
    /// IsSyntheticBold is evaluated once, when the accessor is built; gdiOption reaches only the
    /// GdiMetrics variant.
    /// </summary>
    private IFloatAccessor GetMetrics()
    {
        if (metrics == null)
        {
            if (!useInterpolation)
            {
                metrics = new GdiMetrics(font, size, IsSyntheticBold(), metricsOption, gdiOption);
            }
            else
            {
                metrics = new InterpolatingNode(font, size, IsSyntheticBold(), metricsOption);
            }
        }
        return metrics;
    }

    /// <summary>
    /// Each GetMetrics call returns the same accessor, so ascent, descent and line spacing are each
    /// multiplied once; gap and underline values are left as they are. With factor 2, an ascent of
    /// 8 becomes 16 and a size of 10 becomes 20, and the cleared caches then round the new values.
    /// </summary>
    public void Scale(float factor)
    {
        IFloatAccessor ascentMetrics = GetMetrics();
        ascentMetrics.SetValue(ascentMetrics.Value() * factor);
        IFloatAccessor descentMetrics = GetMetrics();
        descentMetrics.SetScale(descentMetrics.Scale() * factor);
        IFloatAccessor spacingMetrics = GetMetrics();
        spacingMetrics.SetOffset(spacingMetrics.Offset() * factor);
        size *= factor;
        cachedLineSpacing = -1;
        roundedLineHeight = -1;
        roundedAscent = -1;
        roundedDescent = -1;
        italicTransform = null;
    }

    public FontDescriptor2 GetFontFile()
    {
        return font;
    }

    public FontStyle GetFontStyle()
    {
        return style;
    }

    /// <summary>
    /// Bold is synthesized only when bold is requested, the font file is not bold itself, and the
    /// font file's IsEnabled is true.
    /// </summary>
    public bool IsSyntheticBold()
    {
        if ((style & FontStyle.Bold) == 0)
        {
            return false;
        }
        if (font.IsBold())
        {
            return false;
        }
        return font.IsEnabled();
    }

    public bool IsSyntheticItalic()
    {
        if ((style & FontStyle.Italic) == 0)
        {
            return false;
        }
        return !font.IsItalic();
    }

    public string GetFamilyName()
    {
        return font.GetFamilyName();
    }

    public float GetFontSize()
    {
        return size;
    }

    public float GetAscent()
    {
        return GetMetrics().Value();
    }

    public float GetDescent()
    {
        return GetMetrics().Scale();
    }

    public float GetLineGap()
    {
        return GetMetrics().Gap();
    }

    public float GetUnderlineOffset()
    {
        return GetMetrics().Threshold();
    }

    /// <summary>
    /// E.g. ascent 9.5 and descent 2.5 give 12; with a line spacing of 14, GetBottomSpacing gives
    /// 2.
    /// </summary>
    public float GetLineHeight()
    {
        return GetAscent() + GetDescent();
    }

    public float GetBottomSpacing()
    {
        return GetLineSpacing() - GetLineHeight();
    }

    /// <summary>
    /// Uses separately rounded and cached integers, so it can differ from converting
    /// GetBottomSpacing directly.
    /// </summary>
    public int GetIntLeadingDelta()
    {
        return GetCachedLineSpacing() - GetRoundedLineHeight();
    }

    /// <summary>
    /// E.g. ascent 9.5 plus descent 2.5 minus size 10 gives 2.
    /// </summary>
    public float GetAscentMinusSize()
    {
        return GetAscent() + GetDescent() - GetFontSize();
    }

    public int GetRoundedExtraHeight()
    {
        return UnitConverter5.PointsToMilliPoints(GetAscentMinusSize());
    }

    /// <summary>
    /// E.g. size 10 plus 2 minus descent 2.5 gives 9.5.
    /// </summary>
    public float GetDescentGap()
    {
        return GetFontSize() + 2f - GetDescent();
    }

    public int GetRoundedDescentGap()
    {
        return UnitConverter5.PointsToMilliPoints(GetDescentGap());
    }

    public int GetCachedLineSpacing()
    {
        if (cachedLineSpacing == -1)
        {
            cachedLineSpacing = UnitConverter5.PointsToMilliPoints(GetLineSpacing());
        }
        return cachedLineSpacing;
    }

    public float GetLineSpacing()
    {
        return GetMetrics().Offset();
    }

    public float GetGlyphWidth(int glyph)
    {
        return GetMetrics().SetAt(glyph, size);
    }

    public float GetGlyphHeight(int glyph)
    {
        return GetMetrics().SetScaled(glyph, size);
    }

    public float MeasureStringWidth(string text)
    {
        return GetMetrics().SetNamed(text, size);
    }

    public SizeF MeasureString(string text)
    {
        return new SizeF(MeasureStringWidth(text), GetLineHeight());
    }

    public int GetRoundedGlyphWidth(int glyph)
    {
        return UnitConverter5.PointsToMilliPoints(GetGlyphWidth(glyph));
    }

    public int GetRoundedStringWidth(string text)
    {
        return UnitConverter5.PointsToMilliPoints(MeasureStringWidth(text));
    }

    /// <summary>
    /// Both conversions pass the current size to the font file, so their results follow any Scale.
    /// </summary>
    public float GetCharOffset(int value)
    {
        return GetFontFile().ToDesignUnits(value, GetFontSize());
    }

    public int ToUnits(float value)
    {
        return GetFontFile().ToPixels(value, GetFontSize());
    }

    /// <summary>
    /// Produces one run per code point from CodePointEnumerator, each holding one segment whose
    /// advance is the glyph width plus spacing converted by ToUnits and cast to short, and whose
    /// glyph index comes from the font's glyph map; a null text throws at text.Length.
    /// </summary>
    public CodePointRun[] LayoutGlyphs(string text, float spacing)
    {
        List<CodePointRun> runs = new List<CodePointRun>(text.Length);
        foreach (int codePoint in new CodePointEnumerator(text))
        {
            float advance = GetGlyphWidth(codePoint) + spacing;
            Segment segment = new Segment(GetFontFile().GetGlyphMap().LookupGlyph(codePoint).GetGlyphIndex(), (short)ToUnits(advance), 0, 0);
            runs.Add(new CodePointRun(new int[] { codePoint }, new Segment[] { segment }));
        }
        return runs.ToArray();
    }

    public int GetRoundedBaselineOffset()
    {
        return UnitConverter5.PointsToMilliPoints(GetCharOffset(GetFontFile().GetHalfEm()));
    }

    public int GetRoundedAscent()
    {
        if (roundedAscent == -1)
        {
            roundedAscent = UnitConverter5.PointsToMilliPoints(GetAscent());
        }
        return roundedAscent;
    }

    public int GetRoundedDescent()
    {
        if (roundedDescent == -1)
        {
            roundedDescent = UnitConverter5.PointsToMilliPoints(GetDescent());
        }
        return roundedDescent;
    }

    public int GetRoundedLineGap()
    {
        return UnitConverter5.PointsToMilliPoints(GetLineGap());
    }

    public int GetRoundedUnderline()
    {
        return UnitConverter5.PointsToMilliPoints(GetUnderlineOffset());
    }

    /// <summary>
    /// Sums the two rounded values rather than rounding the float line height, so it can differ
    /// from that by one rounding step.
    /// </summary>
    public int GetRoundedLineHeight()
    {
        if (roundedLineHeight == -1)
        {
            roundedLineHeight = GetRoundedAscent() + GetRoundedDescent();
        }
        return roundedLineHeight;
    }

    public float GetHorizontalScale()
    {
        return horizontalScale;
    }

    public float GetVerticalScale()
    {
        return verticalScale;
    }

    public bool IsKerningEnabled()
    {
        return font.IsHinted();
    }

    public bool HasLigatures()
    {
        return font.IsFixedPitch();
    }

    /// <summary>
    /// Built lazily and dropped by Scale; when the font file reports IsHinted the transform also
    /// takes the descent and a step of size / 20, otherwise only the negated flags offset and the
    /// mac-style offset.
    /// </summary>
    public GridMetrics GetItalicTransform()
    {
        if (italicTransform == null)
        {
            if (IsKerningEnabled())
            {
                italicTransform = new GridMetrics(GetDescent(), -GetFlagsOffset(), GetSizeStep());
            }
            else
            {
                italicTransform = new GridMetrics(-GetFlagsOffset(), GetMacStyleOffset());
            }
        }
        return italicTransform;
    }

    /// <summary>
    /// Only the font, style and options carry over; an accessor given to SetMetrics or adjusted by
    /// Scale is not reused, since the new instance builds its own.
    /// </summary>
    public SizedFont WithSize(float newSize)
    {
        return new SizedFont(newSize, style, font, useInterpolation, metricsOption, gdiOption);
    }

    private float GetFlagsOffset()
    {
        return GetCharOffset(font.GetFlags());
    }

    private float GetMacStyleOffset()
    {
        return GetCharOffset(font.GetMacStyle());
    }

    /// <summary>
    /// E.g. a 12-point font gives a step of 0.6.
    /// </summary>
    private float GetSizeStep()
    {
        return GetFontSize() / 20f;
    }
}
