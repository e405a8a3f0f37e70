/*
 * Draws an OpenDocument rectangle with the context's rasterizer, plainly when the corner radius is
 * zero and rounded otherwise; objects that are not OdRectangle are skipped.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdRectangleRenderer : OdStyledObjectRenderer
{
    public OdRectangleRenderer()
    {
    }

    protected override void RenderObjectContent(OdRasterizationContext context, OdObject odObject)
    {
        OdRectangle rectangle = odObject as OdRectangle;
        if (rectangle == null)
        {
            return;
        }

        if (rectangle.CornerRadius == 0f)
        {
            context.GetRasterizer().DrawRectangle(rectangle.Rectangle);
        }
        else
        {
            // The size passed is the corner diameter, so a radius of 3 gives a size of 6 by 6.
            context.GetRasterizer().DrawRoundedRectangle(rectangle.Rectangle, new SizeF(rectangle.CornerRadius * 2f, rectangle.CornerRadius * 2f));
        }
    }
}
