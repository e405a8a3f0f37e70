/*
 * Draws custom shapes during vector rasterization and ignores any other object. For a custom
 * shape, it only moves the graphics state's origin to the Location of the shape's rectangle.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdCustomShapeHandler : OdStyledObjectPainter
{
    protected override void DrawObject(VectorRasterizationContext context, OdObject odObject)
    {
        OdCustomShape shape = odObject as OdCustomShape;
        if (shape == null)
        {
            return;
        }

        GraphicsState state = context.GetRasterizer().GetGraphicsState();
        RectangleF rectangle = shape.Rectangle;
        state.SetOrigin(rectangle.Location);
    }
}
