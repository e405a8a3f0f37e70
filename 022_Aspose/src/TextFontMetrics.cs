/*
 * Measures text for one font at one size and style. The constructor scales ascent, descent and
 * leading to the size once and, for small caps, derives a scale factor; width methods then measure
 * directly, or upper-case lowercase text and shrink it by that factor. Rounded variants pass the
 * float results through UnitConverter2.attc.
 */
using System;

internal sealed class TextFontMetrics
{
    private FontInfo font;
    private float size;
    private System.Drawing.FontStyle style;
    private float ascent;
    private float descent;
    private float height;
    private static readonly string FontParamName = StringTable.DecodeString(2109499033);
    private static readonly string SymbolFamilyName = StringTable.DecodeString(2109499012);
    private Aspose.Drawing.FontCapitals capitals;
    private string label = StringTable.DecodeString(2109499246);
    /// <summary>
    /// Stays 0 unless the constructor was given SmallCaps.
    /// </summary>
    private float smallCapsScale;
    private short weight;

    public TextFontMetrics(float size, System.Drawing.FontStyle style, FontInfo font)
        : this(size, style, font, Aspose.Drawing.FontCapitals.Normal)
    {
    }

    public TextFontMetrics(float size, System.Drawing.FontStyle style, FontInfo font, Aspose.Drawing.FontCapitals capitals)
    {
        if (font == null)
        {
            // A null font throws before any field is set.
            throw new ArgumentNullException(FontParamName);
        }

        this.font = font;
        this.size = size;
        this.style = style;
        this.ascent = this.font.ScaleToUnits((float)this.font.GetAscent(), this.size, false);
        this.descent = this.font.ScaleToUnits((float)this.font.GetDescent(), this.size, false);
        // height comes from the font's leading, kept apart from ascent plus descent.
        this.height = this.font.ScaleToUnits((float)this.font.GetLeading(), this.size, false);
        this.capitals = capitals;
        if (capitals == Aspose.Drawing.FontCapitals.SmallCaps)
        {
            float num = ExtentCalculator.GetXStep(this.font) * 1000f;
            float num2 = ExtentCalculator.GetYStep(this.font) * 1000f;
            // Adds ten percent to the Y step: X step 0.5 and Y step 0.35 give 500, then 385, and a
            // scale of 0.77.
            num2 += num2 * 0.1f;
            this.smallCapsScale = num2 / num;
        }
    }

    /// <summary>
    /// Copies font, size, style and the three scaled metrics only; capitals, small-caps scale,
    /// label and weight keep this object's values.
    /// </summary>
    public void CopyFrom(TextFontMetrics other)
    {
        this.font = other.font;
        this.size = other.size;
        this.style = other.style;
        this.ascent = other.ascent;
        this.descent = other.descent;
        this.height = other.height;
    }

    public FontInfo GetFont()
    {
        return this.font;
    }

    public string GetLabel()
    {
        return this.label;
    }

    public void SetLabel(string value)
    {
        this.label = value;
    }

    public System.Drawing.FontStyle GetStyle()
    {
        return this.style;
    }

    public bool IsBold()
    {
        return (this.style & System.Drawing.FontStyle.Bold) != 0;
    }

    public bool IsItalic()
    {
        return (this.style & System.Drawing.FontStyle.Italic) != 0;
    }

    public Aspose.Drawing.FontCapitals GetCapitals()
    {
        return this.capitals;
    }

    public float GetSmallCapsScale()
    {
        return this.smallCapsScale;
    }

    public string GetFamilyName()
    {
        return this.font.GetName();
    }

    public float GetSize()
    {
        return this.size;
    }

    /// <summary>
    /// Only size changes; ascent, descent and height keep the values scaled at construction.
    /// </summary>
    public void SetSize(float value)
    {
        this.size = value;
    }

    public float GetAscent()
    {
        return this.ascent;
    }

    public float GetDescent()
    {
        return this.descent;
    }

    /// <summary>
    /// Ascent plus descent, without the leading held in height.
    /// </summary>
    public float GetLineHeight()
    {
        return this.ascent + this.descent;
    }

    public int GetAscentRounded()
    {
        return UnitConverter2.attc((double)this.ascent);
    }

    public int GetDescentRounded()
    {
        return UnitConverter2.attc((double)this.descent);
    }

    public int GetRoundedLineHeight()
    {
        return this.GetAscentRounded() + this.GetDescentRounded();
    }

    /// <summary>
    /// Rounds each part before subtracting: rounded height 14, ascent 10 and descent 3 give 1.
    /// </summary>
    public int GetExtraSpacing()
    {
        return this.GetHeightRounded() - this.GetRoundedLineHeight();
    }

    public int GetHeightRounded()
    {
        return UnitConverter2.attc((double)this.height);
    }

    public float GetHeight()
    {
        return this.height;
    }

    public float GetCharWidth(char value)
    {
        // Only lowercase letters are scaled: an upper-case width of 6 with scale 0.77 gives 4.62.
        if (this.capitals == Aspose.Drawing.FontCapitals.SmallCaps && char.IsLower(value))
        {
            value = char.ToUpperInvariant(value);
            float num = (float)this.font.MeasureChar(value, this.size);
            num *= 1000f;
            num *= this.smallCapsScale;
            return num / 1000f;
        }

        return (float)this.font.MeasureChar(value, this.size);
    }

    public float GetStringWidth(string text)
    {
        // Any capitals value other than Normal goes through MeasureSubstring.
        if (this.capitals == Aspose.Drawing.FontCapitals.Normal)
        {
            return (float)this.font.MeasureWidth(text, this.size);
        }

        return this.MeasureSubstring(text, 0, text.Length);
    }

    public float MeasureSubstring(string text, int start, int length)
    {
        if (this.capitals == Aspose.Drawing.FontCapitals.Normal)
        {
            return (float)this.font.MeasureSpan(text, start, length, this.size);
        }
        float num = 0f;
        // Substring throws when start and length fall outside text.
        WordEnumerator enumerator = new WordEnumerator(text.Substring(start, length));
        while (enumerator.MoveNext())
        {
            // Pieces for which afis() is false are measured as they are; the others are
            // upper-cased and scaled, and sums stay in thousandths until the final division. With
            // a capitals value other than SmallCaps the scale is 0, so scaled pieces add nothing.
            if (!enumerator.Current.afis())
            {
                num += (float)this.font.MeasureWidth(enumerator.Current.atwk(), this.size) * 1000f;
            }
            else
            {
                float num2 = (float)this.font.MeasureWidth(enumerator.Current.atwk().ToUpperInvariant(), this.size);
                num2 *= 1000f;
                num2 *= this.smallCapsScale;
                num += num2;
            }
        }
        return num / 1000f;
    }

    public System.Drawing.SizeF MeasureString(string text, bool flag)
    {
        // Height is ascent plus descent, not the leading height.
        return new System.Drawing.SizeF(this.GetStringWidth(text), this.GetLineHeight());
    }

    public int GetCharWidthRounded(char value)
    {
        return UnitConverter2.attc((double)this.GetCharWidth(value));
    }

    public int GetStringWidthRounded(string text)
    {
        return UnitConverter2.attc((double)this.GetStringWidth(text));
    }

    public static bool IsSymbolFamily(string name)
    {
        // Compares name with the string-table symbol family name through StringUtil.aukx.
        return StringUtil.aukx(name, SymbolFamilyName);
    }

    public short GetWeight()
    {
        return this.weight;
    }

    /// <summary>
    /// Weight is only stored; no measurement here reads it.
    /// </summary>
    public void SetWeight(short value)
    {
        this.weight = value;
    }
}
