/// <summary>
/// Draws an OpenDocument line object and, when its style has a start or end marker, draws markers
/// at both endpoints.
/// </summary>
internal sealed class OdLineHandler : OdStyledObjectPainter
{
    protected override void __n7c84c1449d2fc3be94efab4f(VectorRasterizationContext context, SelneNo.FileFormats.OpenDocument.OdObject obj)
    {
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdLine line = default;
        SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdLine candidate = obj as SelneNo.FileFormats.OpenDocument.Objects.Graphic.OdLine;
        
        if (candidate == null)
        {
            return;
        }
        
        line = candidate;
        context.GetRasterizer().bpmt(line.Point1, line.Point2);
        
        if (line.Style.StartMarker == null && line.Style.EndMarker == null)
        {
            return;
        }
        
        // The start marker gets angle minus 180 and the end marker gets angle, so the two face
        // opposite ways. If ComputeAngle gives 30, the end uses 150 and the start uses -30.
        float angle = 180F - OdShapeHelper.ComputeAngle(line.Point1, line.Point2);
        OdShapeHelper.DrawMarker(context, angle - 180F, line.Point1, line.Style.StartMarker, line.Style.StartMarkerWidth);
        OdShapeHelper.DrawMarker(context, angle, line.Point2, line.Style.EndMarker, line.Style.EndMarkerWidth);
    }
}
