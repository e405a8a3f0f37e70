/*
 * Draws CDR paragraph objects as text and sets their pixel bounds. DrawObject first tries the
 * document's CdrText entries for the paragraph's TextIndex and renders them through RenderTexts.
 * When there are none, it falls back to the text block that Texts.cthb returns. Both paths build a
 * CdrTextBlock2 from the load options' default font, black, the document version and the size of
 * BoundsInPixels, which UpdateBoundsPixels writes.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrParagraphRenderer : CdrObjectRenderer
{
    internal override void DrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
        CdrParagraph cdrParagraph;
        // Objects of any other type are ignored, so this renderer draws nothing for them.
        if ((cdrParagraph = cdrObject as CdrParagraph) == null)
            return;

        var texts = context.GetDocument().Texts.GetText(cdrParagraph.TextIndex);
        // An empty array, not null, selects the fallback path; the styled text entries are used
        // whenever at least one exists.
        if (texts.Length != 0)
            RenderTexts(texts, context, cdrParagraph);
        else
        {
            var paragraph = context.GetDocument().Texts.cthb(cdrParagraph.TextIndex);
            // Without a text block, or with no text parts, there is nothing to lay out, so drawing
            // stops here.
            if (paragraph == null || paragraph.TextParts.Count == 0)
                return;

            float x = context.GetLeft();
            float y = context.GetTop();
            int type = paragraph.VerticalAlign;
            float defaultSize = context.GetDocument().LoadOptions.DefaultFont.Size;
            string defaultName = context.GetDocument().LoadOptions.DefaultFont.Name;
            var boundsInPixels = cdrParagraph.BoundsInPixels;
            var size = boundsInPixels.Size;
            int version = context.GetDocument().Version;
            var textBlock = new CdrTextBlock2(defaultName, defaultSize, Color.Black.ToArgb(), size, version);
            textBlock.SetTextSource(paragraph);
            // The block's own VerticalAlign value picks the alignment, and false is passed here
            // where RenderTexts passes true.
            textBlock.RenderAligned(context, false, new PointF(x, y), type);
        }
    }

    internal override void EndDrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
    }

    internal override void UpdateBoundsPixels(CdrGraphicObject graphicObject, CdrRenderContext context)
    {
        CdrParagraph cdrParagraph;
        if ((cdrParagraph = graphicObject as CdrParagraph) == null)
            return;

        CdrTextBlock textBlock = context.GetDocument().Texts.cthb(cdrParagraph.TextIndex);
        if (textBlock == null)
            return;

        // The text block's size comes first; the paragraph's stored Width and Height are only used
        // when both dimensions are zero.
        float num1 = (float) textBlock.Size.X;
        float num2 = (float) textBlock.Size.Y;
        // Files older than version 1600 store this size in units that need ToPixelUnits; version
        // 1600 and later are used as they are.
        if (context.GetDocument().Version < 1600)
        {
            num1 = CdrConversion.ToPixelUnits(num1);
            num2 = CdrConversion.ToPixelUnits(num2);
        }

        // For example, a size of (0, 0) takes the Width/Height path, while (0, 12) keeps a 0 by 12
        // rectangle; the rectangle always starts at the origin.
        graphicObject.BoundsInPixels = !(num1 != 0f || num2 != 0f)
            ? new RectangleF(0.0f, 0.0f, CdrConversion.ToPixelUnits(cdrParagraph.Width), CdrConversion.ToPixelUnits(cdrParagraph.Height))
            : new RectangleF(0.0f, 0.0f, num1, num2);
    }

    /// <summary>
    /// Collects every CdrText into one CdrTextBlock2 so all entries are laid out together, then
    /// renders once with alignment 0.
    /// </summary>
    private void RenderTexts(CdrText[] texts, CdrRenderContext context, CdrParagraph cdrParagraph)
    {
        float x = context.GetLeft();
        float y = context.GetTop();
        float num = context.GetDocument().LoadOptions.DefaultFont.Size;
        string name = context.GetDocument().LoadOptions.DefaultFont.Name;
        RectangleF boundsInPixels = cdrParagraph.BoundsInPixels;
        var size = boundsInPixels.Size;
        int version = context.GetDocument().Version;
        var textBlock = new CdrTextBlock2(name, num, Color.Black.ToArgb(), size, version);
        for (int index = 0; index < texts.Length; ++index)
        {
            CdrText cdrText = texts[index];
            // Each entry becomes a single run starting at offset 0 of its own text, carrying that
            // entry's style id and style table.
            var paragraphParser = new CdrStyleHolder
            {
                StyleId = cdrText.StyleId,
                Styles = cdrText.Styles,
                Text = new TextRunList
                {
                    new StyledText(cdrText.Text, 0)
                }
            };

            textBlock.AppendText(paragraphParser.Text, paragraphParser.Styles, paragraphParser.GetStyleIndexes(),
                paragraphParser.GetEntries());
        }

        textBlock.RenderAligned(context, true, new PointF(x, y), 0);
    }
}
