/*
 * Renders custom shapes by passing the shape rectangle's location to the rasterizer's cztk().upf
 * call; any object that is not an OdCustomShape draws nothing.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class CustomShapeHandler : OdStyledObjectRenderer
{
    public CustomShapeHandler()
    {
    }

    protected override void RenderObjectContent(OdRasterizationContext context, OdObject odObject)
    {
        var shape = odObject as OdCustomShape;
        if (shape == null)
        {
            return;
        }

        context.GetRasterizer().cztk().upf(shape.Rectangle.Location);
    }
}
