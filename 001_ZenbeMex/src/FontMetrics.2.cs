/*
 * Answers measurements for one family, size and style by scaling the size-independent metrics in
 * FontMetrics2 by the font size. Ascent and descent are scaled once in the constructor, while
 * character widths are scaled on each lookup. Characters missing from CharWidths use
 * MissingGlyphWidth. MeasureString adds the widths of all characters and uses ascent plus descent
 * as the height.
 */
using System.Drawing;
using System.Runtime.CompilerServices;

/// <summary>
/// Font descriptor that scales cached metrics by the font size.
/// </summary>
internal sealed class FontMetrics : IFontDescriptor
{
    private readonly FontMetrics2 metrics;
    private readonly string familyName;
    private readonly float fontSize;
    private readonly FontStyle fontStyle;
    private readonly float ascent;
    private readonly float descent;
    private readonly FontBase fontBase;

    /// <param name="familyName">Font family name.</param>
    /// <param name="fontSize">Font size.</param>
    /// <param name="fontStyle">Font style.</param>
    /// <param name="metrics">Cached metrics.</param>
    /// <param name="fontBase">Font options.</param>
    public FontMetrics(string familyName, float fontSize, FontStyle fontStyle, FontMetrics2 metrics, FontBase fontBase)
    {
        this.metrics = metrics;
        this.familyName = familyName;
        this.fontSize = fontSize;
        this.fontStyle = fontStyle;
        // Example: AscentBase 0.9 at size 12 gives an ascent of 10.8; this never changes
        // afterwards, since fontSize is readonly.
        ascent = metrics.AscentBase * Size();
        descent = metrics.DescentBase * Size();
        this.fontBase = fontBase;
    }

    [SpecialName]
    public string FamilyName()
    {
        return familyName;
    }

    [SpecialName]
    public float Size()
    {
        return fontSize;
    }

    [SpecialName]
    public FontStyle Style()
    {
        return fontStyle;
    }

    [SpecialName]
    public float Ascent()
    {
        return ascent;
    }

    [SpecialName]
    public float Descent()
    {
        return descent;
    }

    [SpecialName]
    public FontBase FontOptions()
    {
        return fontBase;
    }

    /// <summary>
    /// Always false, so this descriptor never reports vertical layout.
    /// </summary>
    [SpecialName]
    public bool IsVertical()
    {
        return false;
    }

    /// <summary>
    /// Recomputed on each call as the scaled ascent minus cfvx() of the FontBase given to the
    /// constructor.
    /// </summary>
    [SpecialName]
    public float InternalLeading()
    {
        return Ascent() - FontOptions().cfvx();
    }

    /// <summary>
    /// Checks the same dictionary GetCharWidth uses, so false here means that method falls back to
    /// MissingGlyphWidth.
    /// </summary>
    public bool HasGlyph(int character)
    {
        return metrics.CharWidths.ContainsKey(character);
    }

    public SizeF MeasureString(ItemList<char> text)
    {
        float width = MeasureWidth(text);
        float height = Ascent() + Descent();

        return new SizeF(width, height);
    }

    /// <summary>
    /// Example: a stored width of 0.5 at size 10 gives 5; a missing character with
    /// MissingGlyphWidth 0.6 gives 6.
    /// </summary>
    public float GetCharWidth(int character)
    {
        if (metrics.CharWidths.TryGetValue(character, out float width))
        {
            return width * Size();
        }

        return metrics.MissingGlyphWidth * Size();
    }

    /// <summary>
    /// Sums the widths of positions 0 to bfbq() - 1; an empty list gives 0, so MeasureString then
    /// returns only the height.
    /// </summary>
    private float MeasureWidth(ItemList<char> text)
    {
        float width = 0.0f;
        for (int i = 0; i < text.bfbq(); i++)
        {
            width += GetCharWidth(text[i]);
        }

        return width;
    }
}
