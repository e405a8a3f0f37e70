/*
 * Lays out OpenDocument text paragraphs on the rasterizer's graphics state and ignores any other
 * object. Content setup applies layout at the current origin and then moves the origin down by the
 * top margin; the body step completes the paragraph and moves down by the bottom margin.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class ParagraphRenderer : StyledObjectRenderer
{
    protected override void ApplyObjectContent(VectorRasterizationContext context, OdObject o)
    {
        OdTextParagraph p = o as OdTextParagraph;
        if ( p == null) return;
        // Layout sees the origin before the top margin is added.
        context.GetRasterizer().ApplyParagraphLayout(context.GetRasterizer().GetGraphicsState().GetOrigin(), p.Style.StylePosition, p.Style.TextAlign);

        var pt = context.GetRasterizer().GetGraphicsState().GetOrigin();
        context.GetRasterizer().GetGraphicsState().SetOrigin(new PointF(pt.X, pt.Y + p.Style.MarginTop));
    }

    protected override void RenderObjectBody(VectorRasterizationContext context, OdObject o)
    {
        OdTextParagraph p = o as OdTextParagraph;
        if (p == null)
        {
            return;
        }

        // The bottom margin is added only after the paragraph is completed.
        context.GetRasterizer().CompleteParagraph();
        var pt = context.GetRasterizer().GetGraphicsState().GetOrigin();
        context.GetRasterizer().GetGraphicsState().SetOrigin(new PointF(pt.X, pt.Y + p.Style.MarginBottom));
    }
}
