/*
 * Renders an OpenDocument polygon by passing its Points to the context's rasterizer; an object of
 * any other type is skipped without drawing.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
internal sealed class OdPolygonHandler : OdStyledObjectRenderer
{
    public OdPolygonHandler()
    {
    }
    protected override void RenderObjectContent(OdRasterizationContext stream, OdObject obj)
    {
        OdPolygon p = obj as OdPolygon;
        if (p == null)
            return;
        stream.GetRasterizer().czue(p.Points);
    }
}
