/*
 * Draws an OpenDocument line object. Targets that are not OdLine are skipped, and the segment is
 * drawn. Start and end markers are added only when the style defines at least one of them.
 */
using System;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class OdLineHandler : OdStyledObjectRenderer
{
    public OdLineHandler()
    {
    }

    protected override void RenderObjectContent(OdRasterizationContext context, OdObject target)
    {
        OdLine line = target as OdLine;
        if (line == null)
        {
            return;
        }

        context.GetRasterizer().DrawLine(line.Point1, line.Point2);
        if (line.Style.StartMarker == null && line.Style.EndMarker == null)
        {
            return;
        }

        Single lineAngle;
        // The end marker uses 180 minus the angle between the two points, and the start marker
        // turns a further half-turn to face the other way; e.g. an angle of 30 gives 150 at the
        // end and -30 at the start.
        lineAngle = 180f - OpenDocumentRenderHelper.GetAngle(line.Point1, line.Point2);
        OpenDocumentRenderHelper.DrawMarker(context, lineAngle - 180f, line.Point1, line.Style.StartMarker, line.Style.StartMarkerWidth);
        OpenDocumentRenderHelper.DrawMarker(context, lineAngle, line.Point2, line.Style.EndMarker, line.Style.EndMarkerWidth);
    }
}
