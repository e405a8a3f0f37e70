/*
 * Immutable set of formatting values for laying out text, built from a font, paragraph settings
 * and a text style. PrimaryScale takes the vertical scale for vertical text and the horizontal
 * scale otherwise, and SecondaryScale takes the other one. Kerning and tracking are converted from
 * thousandths of the font size into absolute amounts; for example, tracking 50 at size 20 gives 1.
 * Leading, line spacing, alignment and the five margins are stored as passed.
 */
using Aspose.PSD;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers.Text;

internal struct TextMetrics {
    public readonly Font Font;
    public readonly double FontSize;
    public readonly Color FillColor;
    public readonly StringAlignment Alignment;
    public readonly bool NoBreak;
    public readonly float LineSpacing;
    public readonly float Tracking;
    public readonly float Kerning;
    public readonly float Leading;
    public readonly float PrimaryScale;
    public readonly float SecondaryScale;
    public readonly float MarginLeft;
    public readonly float MarginTop;
    public readonly float MarginRight;
    public readonly float MarginBottom;
    public readonly float MarginExtra;
    public readonly LeadingType LeadingType;
    public TextMetrics(Font font, float leading, LeadingType leadingType, float lineSpacing, StringAlignment alignment, ITextStyle style, TextOrientation orientation, float marginLeft, float marginTop, float marginRight, float marginBottom, float marginExtra)
    {
        this.Font = font;
        this.FontSize = style.FontSize;
        this.Leading = leading;
        this.LeadingType = leadingType;
        this.LineSpacing = lineSpacing;
        this.Alignment = alignment;
        if (orientation == TextOrientation.Vertical)
        {
            this.PrimaryScale = (float) style.VerticalScale;
            this.SecondaryScale = (float) style.HorizontalScale;
        }
        else
        {
            this.PrimaryScale = (float) style.HorizontalScale;
            this.SecondaryScale = (float) style.VerticalScale;
        }
        // Uses font.Size as the base, not style.FontSize, even though FontSize is copied from the
        // style.
        this.Kerning = (font.Size * style.Kerning) / 1000f;
        this.Tracking = (font.Size * style.Tracking) / 1000f;
        this.FillColor = style.FillColor;
        this.NoBreak = style.NoBreak;
        this.MarginLeft = marginLeft;
        this.MarginTop = marginTop;
        this.MarginRight = marginRight;
        this.MarginExtra = marginExtra;
        this.MarginBottom = marginBottom;
    }
}
