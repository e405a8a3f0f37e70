/// <summary>
/// Paints an OpenDocument polyline. Objects of any other type are skipped without error, and a
/// matching object's points go straight to the context rasterizer's DrawPolyLine, with no style or
/// transform applied here.
/// </summary>
internal sealed class PolyLineObjectWriter : OdStyledObjectPainter
{
    protected override void
        Paint(
            VectorRasterizationContext context,
            SelneNo.FileFormats.OpenDocument.OdObject odObject)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdPolyLine
            polyLine = (object)odObject as Aspose
                .Imaging
                    .FileFormats
                        .OpenDocument
                            .Objects
                                .Graphic
                                    .OdPolyLine;
        if (polyLine == null)
        {
            return;
        }
        context
            .GetRasterizer().DrawPolyLine(
                polyLine.Points
            );
    }
}
