/*
 * Drawing contract for line caps: it receives points and draws start and end CustomLineCap shapes
 * on a Canvas with an OutlinePen, for a segment, three joined points, a polyline or a whole
 * GraphicsPath.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

internal interface CapBase
{
    void ReceivePoint(PointF point);
    void DrawJoinedCaps(Canvas canvas, OutlinePen pen, CustomLineCap startCap, CustomLineCap endCap, float x1, float y1, float x2, float y2, float x3, float y3);
    /// <summary>
    /// The polyline variant reads count points starting at offset and also takes a float width.
    /// </summary>
    void DrawPolylineCaps(Canvas canvas, OutlinePen pen, CustomLineCap startCap, CustomLineCap endCap, PointF[] points, int offset, int count, float width);
    void DrawSegmentCaps(Canvas canvas, OutlinePen pen, CustomLineCap startCap, CustomLineCap endCap, float x1, float y1, float x2, float y2);
    void DrawPathCaps(Canvas canvas, OutlinePen pen, CustomLineCap startCap, CustomLineCap endCap, GraphicsPath path);
}
