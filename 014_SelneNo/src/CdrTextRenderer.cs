/*
 * Renders CDR artistic text through CdrTextBlock2, starting from the document's default font,
 * black and the document version. DrawObject prefers the styled runs stored under the object's
 * TextIndex and appends them into one block drawn at the context's left and top. Only when there
 * are no runs does it render the block from cthb, at the origin and with empty bounds.
 */
using SelneNo;
using SelneNo.FileFormats.Cdr.Objects;

internal sealed class CdrTextRenderer : CdrObjectRenderer
{
    internal override void UpdateBoundsPixels(CdrGraphicObject graphicObject, CdrRenderContext context)
    {
        // Bounds cover the whole context from 0,0 to its right and bottom, not the text's own
        // extent.
        graphicObject.BoundsInPixels = new RectangleF(0f, 0f, context.GetRight(), context.GetBottom());
    }

    internal override void DrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
        // Objects that are not CdrArtisticText are skipped without drawing anything.
        if (!(cdrObject is CdrArtisticText cdrArtisticText))
        {
            return;
        }
        CdrText[] text = context.GetDocument().Texts.GetText(cdrArtisticText.TextIndex);
        // The text block is tried only when GetText returns an empty array.
        if (text.Length != 0)
        {
            RenderTextRuns(text, context, cdrArtisticText);
            return;
        }
        CdrTextBlock textBlock = context.GetDocument().Texts.cthb(cdrArtisticText.TextIndex);
        if (textBlock != null)
        {
            float size = context.GetDocument().LoadOptions.DefaultFont.Size;
            string name = context.GetDocument().LoadOptions.DefaultFont.Name;
            SizeF bounds = SizeF.Empty;
            int version = context.GetDocument().Version;
            CdrTextBlock2 richText = new CdrTextBlock2(name, size, Color.Black.ToArgb(), bounds, version);
            richText.SetTextSource(textBlock);
            richText.Render(context, true, PointF.Empty);
        }
    }

    internal override void EndDrawObject(CdrRenderContext context, CdrObject cdrObject)
    {
    }

    private void RenderTextRuns(CdrText[] texts, CdrRenderContext context, CdrArtisticText artisticText)
    {
        float x = context.GetLeft();
        float y = context.GetTop();
        float size = context.GetDocument().LoadOptions.DefaultFont.Size;
        string name = context.GetDocument().LoadOptions.DefaultFont.Name;
        SizeF bounds = artisticText.BoundsInPixels.Size;
        int version = context.GetDocument().Version;
        CdrTextBlock2 richText = new CdrTextBlock2(name, size, Color.Black.ToArgb(), bounds, version);
        for (int i = 0; i < texts.Length; i++)
        {
            CdrText cdrText = texts[i];
            // Each run gets a new holder with its style id, its styles and its text as one
            // StyledText at offset 0. All runs are added to the block before the single Render
            // call.
            CdrStyleHolder styleHolder = new CdrStyleHolder();
            styleHolder.StyleId = cdrText.StyleId;
            styleHolder.Styles = cdrText.Styles;
            styleHolder.Text = new TextRunList
            {
                new StyledText(cdrText.Text, 0)
            };
            richText.AppendText(styleHolder.Text, styleHolder.Styles, styleHolder.GetStyleIndexes(), styleHolder.GetEntries());
        }
        richText.Render(context, true, new PointF(x, y));
    }
}
