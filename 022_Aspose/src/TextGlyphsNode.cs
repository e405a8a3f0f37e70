/*
 * Holds a run of text with its font metrics and color as a layout node. Measure asks the layouter
 * for the size once and caches it, and Wrap replaces the text with the layouter's wrapped result
 * and clears that cache. Children returns a single glyph node built from the current text, font
 * and measured size.
 */
using System.Drawing;
using Aspose.Rendering;

sealed class TextGlyphsNode : LayoutElement
{
    #region fields
    private readonly TextFontMetrics typeface;
    private RgbColor style;
    private string text;
    private readonly agc textLayouter;
    private System.Drawing.SizeF size = System.Drawing.SizeF.Empty;
    #endregion

    #region ctor

    #region ctor1
    public TextGlyphsNode(RgbColor a, TextFontMetrics b, string c, agc g)
    {
        style = a;
        typeface = b;
        text = c;
        textLayouter = g;
    }
    #endregion

    #endregion

    #region properties

    #region css1

    #region style
    public RgbColor Style()
    {
        return style;
    }

    public void Style(RgbColor a)
    {
        style = a;
    }
    #endregion

    #region typeface
    public TextFontMetrics Typeface()
    {
        return typeface;
    }
    #endregion

    #region text
    public string Text()
    {
        return text;
    }
    #endregion
    #endregion

    #region ms

    #region ms3
    public void Wrap(float a)
    {
        // The cached size belongs to the old text, so it is reset and the next Measure recomputes
        // it.
        text = textLayouter.lwi(this, a);
        size = System.Drawing.SizeF.Empty;
    }
    #endregion
    #endregion

    #endregion

    #region methods

    #region m13
    public override System.Drawing.SizeF Measure
    {
        get
        {
            // SizeF.Empty marks the size as not yet measured, so a result of 0 by 0 is recomputed
            // on every read.
            if (size == System.Drawing.SizeF.Empty)
                size = textLayouter.lwh(text, typeface);
            return size;
        }
    }
    #endregion

    #region m14
    public override Aspose.Rendering.GarmenixNode[] Children()
    {
        return new Aspose.Rendering.GarmenixNode[] { this.CreateGlyphs() };
    }
    #endregion

    #region me112
    public Aspose.Rendering.GarmenixGlyphs CreateGlyphs()
    {
        // A null style falls back to RgbColor.ahap, which is then used for both color arguments;
        // the measured size is likewise passed twice.
        return new Aspose.Rendering.GarmenixGlyphs(FontManager.GetDefault().CreateFont(typeface.GetFamilyName(), typeface.GetSize(), typeface.GetStyle()), style == null ? RgbColor.ahap : style, style == null ? RgbColor.ahap : style, Measure, text, Measure, 0f);
    }
    #endregion

    #endregion
}
