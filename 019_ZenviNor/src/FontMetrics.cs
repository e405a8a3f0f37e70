/// <summary>
/// Derives a font's ascender, descender and x-height, scaled to the given text size, once at
/// construction. The x-height is stored as the leading. Width methods measure through the font. In
/// small-caps mode, lowercase text is measured in uppercase and scaled by a width factor that is
/// also computed at construction. The Px variants round each float value with
/// UnitConversion.ToThousandthsRounded.
/// </summary>
internal sealed class FontMetrics
{
    private GlyphFont m_dimenstionFont;
    private float m_dimensiontextSize;
    private FontStyle3 m_fontStyle;
    private float m_ascender;
    private float m_descender;
    private float m_leading;
    private RenderMode2 m_renderMode;
    private short m_weight;
    private float m_widthFactor;

    public FontMetrics(float dimensiontextSize, FontStyle3 fontStyle, GlyphFont dimenstionFont, RenderMode2 renderMode)
    {
        if (dimenstionFont == null)
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923530634));

        m_dimenstionFont = dimenstionFont;
        m_dimensiontextSize = dimensiontextSize;
        m_fontStyle = fontStyle;
        m_ascender = m_dimenstionFont.ScaleMetric(m_dimenstionFont.GetAscender(), m_dimensiontextSize);
        m_descender = m_dimenstionFont.ScaleMetric(m_dimenstionFont.GetDescender(), m_dimensiontextSize);
        m_leading = m_dimenstionFont.ScaleMetric(m_dimenstionFont.GetXHeight(), m_dimensiontextSize);
        m_renderMode = renderMode;

        if (renderMode == RenderMode2.SmallCaps)
        {
            // The two extents are multiplied by 1000 and then divided, so the 1000s cancel and the
            // factor is (horizontal × 1.1) / vertical. For example, horizontal 0.5 and vertical
            // 0.7 give 550 / 700 ≈ 0.786. Outside small caps the factor stays 0.
            float verticalExtent = ExtentMeasurer.MeasureVerticalExtent(m_dimenstionFont) * 1000;
            float horizontalExtent = ExtentMeasurer.MeasureHorizontalExtent(m_dimenstionFont) * 1000;
            horizontalExtent += horizontalExtent * 0.1f;
            m_widthFactor = horizontalExtent / verticalExtent;
        }
    }

    /// Copy font info from another instance.
    public void CopyFrom(FontMetrics p)
    {
        // Copies font, size, style and the three metrics. It leaves render mode, width factor and
        // weight as they were.
        this.m_dimenstionFont = p.m_dimenstionFont;
        this.m_dimensiontextSize = p.m_dimensiontextSize;
        this.m_fontStyle = p.m_fontStyle;
        this.m_ascender = p.m_ascender;
        this.m_descender = p.m_descender;
        this.m_leading = p.m_leading;
    }

    public GlyphFont GetFont() { return m_dimenstionFont; }
    public FontStyle3 GetStyle() { return m_fontStyle; }
    public bool IsBold() { return (m_fontStyle & FontStyle3.Bold) != 0; }    // italic and bold mask/test
    public bool IsItalic() { return (m_fontStyle & FontStyle3.Italic) != 0; }
    public RenderMode2 GetMode() { return m_renderMode; }

    /// <summary>
    /// Returns the small-caps width factor, which is 0 unless the instance was built in SmallCaps
    /// mode.
    /// </summary>
    public float GetBoldScale() { return this.m_widthFactor; }

    public string GetFontName() { return m_dimenstionFont.GetFamilyName(); }

    public float GetFontSize() { return m_dimensiontextSize; }
    /// <summary>
    /// Only the stored size changes; ascender, descender and leading keep the values computed from
    /// the constructor's size.
    /// </summary>
    public void SetFontSize(float dimensiontextSize) { this.m_dimensiontextSize = dimensiontextSize; }

    public float GetAscender() { return this.m_ascender; }
    public float GetDescender() { return this.m_descender; }
    public float GetLineHeight() { return this.m_ascender + this.m_descender; }

    public int GetAscenderPx() { return UnitConversion.ToThousandthsRounded(m_ascender); }
    public int GetDescenderPx() { return UnitConversion.ToThousandthsRounded(m_descender); }
    public int GetLineHeightPx() { return GetAscenderPx() + GetDescenderPx(); }
    /// <summary>
    /// Each term is rounded on its own before subtracting.
    /// </summary>
    public int GetExcessLeadingPx() { return GetLeadingPx() - GetLineHeightPx(); }
    public int GetLeadingPx()
    {
        return UnitConversion.ToThousandthsRounded(m_leading);
    }

    public float GetLeading()
    {
        return m_leading;
    }

    public float GetCharWidth(char character)
    {
        // The ×1000 and /1000 cancel. A lowercase 'a' in small caps measures as the width of 'A'
        // times m_widthFactor.
        if (m_renderMode == RenderMode2.SmallCaps && char.IsLower(character))
        {
            character = char.ToUpperInvariant(character);
            return m_dimenstionFont.MeasureChar(character, m_dimensiontextSize) * 1000f * m_widthFactor / 1000f;
        }
        else
        {
            return m_dimenstionFont.MeasureChar(character, m_dimensiontextSize);
        }
    }

    public float MeasureString(string text)
    {
        // Plain mode measures the whole string in one call. Other modes go through the token-based
        // overload over the full text.
        if (m_renderMode == RenderMode2.Plain)
            return m_dimenstionFont.MeasureString(text, m_dimensiontextSize);
        else return MeasureString(text, 0, text.Length);
    }

    public float MeasureString(string text, int offest, int length)
    {
        if (m_renderMode == RenderMode2.Plain)
        {
            return m_dimenstionFont.MeasureString(text, offest, length, m_dimensiontextSize);
        }
        else
        {
            float extent = 0f;

            // Splits the slice into word tokens. Tokens that are not lowercase are measured as
            // they are; lowercase tokens are uppercased and scaled by m_widthFactor. Widths add up
            // in thousandths and are divided back by 1000 at the end.
            WordTokenEnumerator tokens = new WordTokenEnumerator(text.Substring(offest, length));
            while (tokens.MoveNext())
            {
                if (!tokens.Current.IsLowerCase())
                {
                    extent += m_dimenstionFont.MeasureString(tokens.Current.GetText(), m_dimensiontextSize) * 1000f;
                }
                else
                {
                    float stent = m_dimenstionFont.MeasureString(tokens.Current.GetText().ToUpperInvariant(), m_dimensiontextSize);
                    stent *= 1000f;
                    stent *= m_widthFactor;
                    extent += stent;
                }
            }

            return extent / 1000f;
        }
    }

    public FloatPoint MeasureText(string text)
    {
        float extent = MeasureString(text);
        return new FloatPoint(extent, GetLineHeight());
    }

    public int GetCharWidthPx(char character)
    {
        return UnitConversion.ToThousandthsRounded(GetCharWidth(character));
    }

    public int MeasureStringPx(string text)
    {
        return UnitConversion.ToThousandthsRounded(MeasureString(text));
    }

    /// <summary>
    /// Despite the name, this is a case-insensitive equality test against one resource string, not
    /// a substring search.
    /// </summary>
    public static bool ContainsMarker(string unicoderange)
    {
        return ConversionUtilities.EqualsIgnoreCase(unicoderange, ResourceStrings2.GetString(-923530629));
    }

    public short GetWeight()
    {
        return m_weight;
    }

    public void SetWeight(short val)
    {
        m_weight = val;
    }
}
