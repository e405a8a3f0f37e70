/*
 * Adapts a DocumentModel and a ShapeTransform2 to the SizedLayoutFactory contract. Both overrides
 * ignore the requested size and build their results only from the stored objects.
 */
using System.Drawing;

internal sealed class LayoutProvider : SizedLayoutFactory
{
    private readonly DocumentModel drawingObjects;
    private readonly ShapeTransform2 scale;

    public LayoutProvider(DocumentModel drawingObjects, ShapeTransform2 scale)
    {
        this.drawingObjects = drawingObjects;
        this.scale = scale;
    }

    public override ShapeTransform2 CreateLayout(SizeF s)
    {
        return LayoutFactory2.ezsj(drawingObjects, scale, FlagSet27.Height);
    }

    public override ImageSizeKey CreateMetrics(SizeF s)
    {
        return ImageSizeKey.FromShape(scale);
    }
}
