/*
 * Draws an OpenDocument connector as a path and adds start and end markers. Each command runs
 * through its own handler, and the rasterizer's last point is sampled before and after so the
 * latest line or curve segment is remembered. The start marker goes on the first line or curve.
 * The end marker uses the segment remembered when the final command runs. Marker rotation is 180
 * minus the angle between the neighbouring point and the marker point.
 */
using SelneNo;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;

internal sealed class ConnectorMarkerRenderer : OdStyledObjectRenderer
{
  protected override void RenderObjectContent(OdRasterizationContext a, OdObject b)
  {
    if (!(b is OdConnector))
      return;
    OdConnector odConnector = b as OdConnector;
    if (odConnector.PathCommands == null || odConnector.PathCommands.Length == 0)
      return;
    a.GetRasterizer().BeginPath();
    // Starts open; a processed command may change this, which picks DrawClosed or DrawOpen after
    // the loop.
    a.SetClosed(false);
    bool startMarkerDrawn = false;
    OdGraphicObject odGraphicObject = null;
    PointF segmentStart = default(PointF), segmentEnd = default(PointF);
    OdGraphicObject[] pathCommands = odConnector.PathCommands;
    int length = pathCommands.Length;
    int index1 = 0;
    int num = length - 1;
    PointF point1;
    PointF point2;
    PointF[] smoothCurve;
    PointF[] pathPoints;
    for (; index1 < length; ++index1)
    {
      OdGraphicObject graphicElement = pathCommands[index1];
      point1 = a.GetRasterizer().GetPath().GetLastPoint();
      OdObjectFactory.CreateHandler(graphicElement).Process(a, graphicElement);
      point2 = a.GetRasterizer().GetPath().GetLastPoint();
      // Other commands leave the remembered segment as it is, so the end marker follows the last
      // line or curve even if other commands come after it.
      if (graphicElement is OdLineTo || graphicElement is OdCurveTo)
      {
        odGraphicObject = graphicElement;
        segmentStart = point1;
        segmentEnd = point2;
      }
      if (!startMarkerDrawn && graphicElement is OdLineTo && odConnector.Style.StartMarker != null)
      {
        float theta = OpenDocumentRenderHelper.GetAngle(point2, point1);
        OpenDocumentRenderHelper.DrawMarker(a, 180f - theta, point1, odConnector.Style.StartMarker, odConnector.Style.StartMarkerWidth);
        startMarkerDrawn = true;
      }
      // For a curve, the direction comes from the context's first two points. The flag is set even
      // when there are fewer than two points, so no later segment gets a start marker.
      if (!startMarkerDrawn && graphicElement is OdCurveTo && odConnector.Style.StartMarker != null)
      {
        smoothCurve = a.GetPoints();
        if (smoothCurve.Length > 1)
        {
          point1 = smoothCurve[0];
          point2 = smoothCurve[1];
          float theta = OpenDocumentRenderHelper.GetAngle(point2, point1);
          OpenDocumentRenderHelper.DrawMarker(a, 180f - theta, point1, odConnector.Style.StartMarker, odConnector.Style.StartMarkerWidth);
        }
        startMarkerDrawn = true;
      }
      if (index1 == num && odConnector.Style.EndMarker != null)
      {
        if (odGraphicObject is OdLineTo)
        {
          float theta = OpenDocumentRenderHelper.GetAngle(segmentStart, segmentEnd);
          OpenDocumentRenderHelper.DrawMarker(a, 180f - theta, segmentEnd, odConnector.Style.EndMarker, odConnector.Style.EndMarkerWidth);
        }
        if (odGraphicObject is OdCurveTo)
        {
          pathPoints = a.GetPoints();
          // Needs more than two points; the marker sits on the last one and is aimed from the one
          // before it.
          if (pathPoints.Length > 2)
          {
            point1 = pathPoints[pathPoints.Length - 1];
            point2 = pathPoints[pathPoints.Length - 2];
            float theta = OpenDocumentRenderHelper.GetAngle(point2, point1);
            OpenDocumentRenderHelper.DrawMarker(a, 180f - theta, point1, odConnector.Style.EndMarker, odConnector.Style.EndMarkerWidth);
          }
        }
      }
    }
    a.GetRasterizer().EndPath();
    if (a.GetClosed())
      a.GetRasterizer().DrawClosed();
    else
      a.GetRasterizer().DrawOpen();
  }
}
