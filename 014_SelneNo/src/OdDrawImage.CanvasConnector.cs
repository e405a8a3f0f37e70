/*
 * Strokes an OpenDocument connector as a single rasterizer figure and adds optional start and end
 * markers. Each path command is handed to a handler from OdObjectMapper. The rasterizer's current
 * point is read before and after that handler, and the two points give the segment the command
 * drew. The first line or curve decides the start marker. The last line or curve seen decides the
 * end marker, which is drawn on the final pass through the loop. After the figure ends, the path
 * is saved if the context was marked dirty during the loop, and stroked otherwise.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

/// <summary>
/// Connector object renderer
/// </summary>
internal sealed class ConnectorRenderer : OdStyledObjectPainter
{
    protected override void RenderObject(VectorRasterizationContext context, OdObject obj)
    {
        OdConnector connector;
        if ((connector = obj as OdConnector) == null)
            return;

        // A missing or empty command list returns before BeginFigure, so no figure is opened and
        // nothing is stroked.
        if (connector.PathCommands == null || connector.PathCommands.Length == 0)
            return;

        context.GetRasterizer().BeginFigure();
        // The flag is cleared first, so the check after EndFigure sees only changes made while
        // these commands are processed.
        context.SetDirty(false);

        int index = 0;
        OdGraphicObject lastSegment = null;
        PointF lastSegmentStart = default(PointF), lastSegmentEnd = default(PointF);

        bool startMarkerDrawn;
        for (startMarkerDrawn = false, lastSegment = null; index < connector.PathCommands.Length; index++)
        {
            var command = connector.PathCommands[index];
            PointF startPoint = context.GetRasterizer().GetPath().GetCurrentPoint();

            var handler = OdObjectMapper.CreateHandler(command);
            handler.Visit(context, command);

            PointF endPoint = context.GetRasterizer().GetPath().GetCurrentPoint();

            // Only lines and curves count as segments. Other commands, such as moves, leave the
            // last recorded segment in place, so the end marker sits on the last segment actually
            // drawn.
            if (command is OdLineTo || command is OdCurveTo)
            {
                lastSegment = command;
                lastSegmentStart = startPoint;
                lastSegmentEnd = endPoint;
            }

            if (!startMarkerDrawn && command is OdLineTo && connector.Style.StartMarker != null)
            {
                // The points are passed end-first, so the marker is turned back along the first
                // segment. It is anchored at that segment's start point and rotated by 180 minus
                // the angle.
                var lineAngle = OdShapeHelper.ComputeAngle(endPoint, startPoint);

                OdShapeHelper.DrawMarker(context, 180 - lineAngle, startPoint, connector.Style.StartMarker,
                                     connector.Style.StartMarkerWidth);

                startMarkerDrawn = true;
            }

            // A curve's direction comes from the first two points the context reports after the
            // curve is visited. The flag is set even when fewer than two points exist, so in that
            // case no start marker is drawn at all.
            if (!startMarkerDrawn && command is OdCurveTo && connector.Style.StartMarker != null)
            {
                var curvePoints = context.GetPoints();
                if (curvePoints.Length > 1)
                {
                    startPoint = curvePoints[0];
                    endPoint = curvePoints[1];
                    var curveAngle = OdShapeHelper.ComputeAngle(endPoint, startPoint);
                    OdShapeHelper.DrawMarker(context, 180 - curveAngle, startPoint, connector.Style.StartMarker,
                                         connector.Style.StartMarkerWidth);
                }

                startMarkerDrawn = true;
            }

            // This runs only on the final command, and it uses the recorded last segment even when
            // the final command is not itself a line or curve.
            if (index == connector.PathCommands.Length - 1 && connector.Style.EndMarker != null)
            {
                if (lastSegment is OdLineTo)
                {
                    // The points are passed start-first, the reverse of the start marker, so this
                    // marker faces outward from the path's end.
                    var endLineAngle = OdShapeHelper.ComputeAngle(lastSegmentStart, lastSegmentEnd);

                    OdShapeHelper.DrawMarker(context,
                        180 - endLineAngle, lastSegmentEnd, connector.Style.EndMarker,
                        connector.Style.EndMarkerWidth);
                }

                if (lastSegment is OdCurveTo)
                {
                    var endCurvePoints = context.GetPoints();
                    // More than two points are needed. The last point is the anchor, and the
                    // second-to-last point gives the direction.
                    if (endCurvePoints.Length > 2)
                    {
                        startPoint = endCurvePoints[endCurvePoints.Length - 1];
                        endPoint = endCurvePoints[endCurvePoints.Length - 2];
                        var endCurveAngle = OdShapeHelper.ComputeAngle(endPoint, startPoint);

                        OdShapeHelper.DrawMarker(context,
                            180 - endCurveAngle, startPoint, connector.Style.EndMarker,
                            connector.Style.EndMarkerWidth);
                    }
                }
            }
        }

        context.GetRasterizer().EndFigure();

        // A dirty context keeps the path with SavePath instead of stroking it.
        if (context.IsDirty())
            context.GetRasterizer().SavePath();
        else
            context.GetRasterizer().StrokePath();
    }
}
