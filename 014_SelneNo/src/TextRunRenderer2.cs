/*
 * Renders one text run into a new canvas that is appended to the current node. The transform is
 * combined with the text settings' matrix, which has its Y scale negated and its translation set
 * to the previous point. The text, with null and control characters removed, is drawn with the
 * stroke color, and the width measured by the font is stored through SetWidth.
 */
using System.Drawing;
using System.Text;
using Aspose.Rendering;

internal sealed class TextRunRenderer2 : GlyphRunBounds
{
    public TextRunRenderer2(string renderedText, char renderingHint = '\0') : base(renderedText, renderingHint)
    {
    }

    public override void Process(LoadContext2 args)
    {
        GraphicsState page = args.GetCurrentNode();
        Transform2D transform = page.Transform.Clone();
        GarmenixCanvas graphics = new GarmenixCanvas();
        graphics.akwv(transform);

        // applying transformation consecutively
        ContextReference textBlock = page.TextSettings;
        Transform2D textBlockBounds = textBlock.aaho();
        float tbLeft = textBlockBounds.ScaleX;
        float tbTop = -textBlockBounds.ScaleY;
        PointF tbLocation = page.GetPreviousPoint().Value;
        // Keeps the settings' scale and shear values with ScaleY negated, and takes the
        // translation from the previous point instead of the settings.
        textBlockBounds = new Transform2D(tbLeft, textBlockBounds.ShearY, textBlockBounds.ShearX, tbTop, tbLocation.X, tbLocation.Y);
        transform.Multiply(textBlockBounds);
        TextFont garmenixFont = textBlock.aahy(1.0f);

        // render text
        SolidBrushHolder brush = new SolidBrushHolder(page.StrokeColor);
        string text = GetText();
        // The glyphs get the filtered text, but akeu below receives the unfiltered text, so
        // removed characters still reach the width measurement.
        string filteredText = FilterText(text);

        GarmenixGlyphs garmenixGlyphs = new GarmenixGlyphs(garmenixFont, brush, null, PointF.Empty, filteredText, SizeF.Empty, 0f);

        graphics.qoz(garmenixGlyphs);

        float lineWidth = garmenixFont.akeu(text);
        SetWidth(lineWidth);

        // set generated canvas 
        page.AppendNode(graphics);
    }

    // Filter out null character and control characters from text if any
    private static string FilterText(string text)
    {
        // The output can only be as long as the input or shorter, so text.Length is enough
        // capacity. A null text throws here.
        var builder = new StringBuilder(text.Length);
        foreach (char ch in text)
        {
            if ((ch != '\0') && !char.IsControl(ch))
            {
                builder.Append(ch);
            }
        }

        return builder.ToString();
    }
}
