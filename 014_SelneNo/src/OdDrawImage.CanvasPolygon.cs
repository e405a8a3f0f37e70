/*
 * Draws an OpenDocument polygon by passing its point list to the rasterizer's DrawCurve. Any other
 * object type is ignored.
 */
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class PolygonRenderer : OdStyledObjectPainter
{
    protected override void RenderObject(VectorRasterizationContext context, OdObject obj)
    {
        OdPolygon polygon;
        if ((polygon = obj as OdPolygon) == null)
            return;

        context.GetRasterizer().DrawCurve(polygon.Points);
    }
}
