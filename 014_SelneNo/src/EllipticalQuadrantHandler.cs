/// <summary>
/// Represents utility class for Elliptical OdObject
/// </summary>
internal sealed class EllipticalQuadrantHandler : OdObjectVisitor
{
    protected override void WriteContent(OdRasterizationContext writer, SelneNo.FileFormats.OpenDocument.OdObject obj)
    {
        var odEllipticalQundrant = obj as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdEllipticalQundrant;
        // Objects that are not elliptical quadrants are ignored, so nothing is drawn for them.
        if (odEllipticalQundrant == null)
        {
            return;
        }
        // AxisX picks which of the two rasterizer calls receives the quadrant's point; exactly one
        // call is made.
        if (odEllipticalQundrant.AxisX)
        {
            writer.GetRasterizer().apit(odEllipticalQundrant.Point);
            return;
        }
        writer.GetRasterizer().apis(odEllipticalQundrant.Point);
    }
}
