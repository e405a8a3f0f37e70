/*
 * Static helpers that stroke a line or a rectangle outline on a canvas with a pen built from a
 * brush style, plus tests for whether a point lies outside a rectangle. The integer Point and
 * Rectangle overloads convert to float and forward, so each drawing and each test has a single
 * implementation.
 */
using System.Drawing;

internal partial struct ShapeDrawing2
{
    public static void FillRegion(Canvas canvas, float x1, float y1, float x2, float y2, BrushStyle2 style)
    {
        if (style.aedk())
        {
            // The pen from aibm is built only when style.aedk() is true, and the using block
            // disposes it right after the single draw call.
            using (OutlinePen pen = aibm(style))
            {
                canvas.lpo(pen, x1, y1, x2, y2);
            }
        }
    }

    public static void FillLine(Canvas canvas, PointF start, PointF end, BrushStyle2 style)
    {
        FillRegion(canvas, start.X, start.Y, end.X, end.Y, style);
    }

    public static void FillRectangle(Canvas canvas, RectangleF rectangle, BrushStyle2 style)
    {
        // Forwards to StrokeRegion, so the rectangle is drawn only when style.aedl() is true, not
        // aedk().
        StrokeRegion(canvas, rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height, style);
    }

    public static bool IsOutside(PointF point, RectangleF rectangle)
    {
        // The comparisons are strict, so points on an edge count as inside: for a 10×10 rectangle
        // at (0,0), (10,5) is inside and (10.1,5) is outside.
        if (point.X < rectangle.X || point.X > rectangle.Right || point.Y < rectangle.Y || point.Y > rectangle.Bottom)
        {
            return true;
        }
        return false;
    }

    public static void StrokeRegion(Canvas canvas, float x, float y, float width, float height, BrushStyle2 style)
    {
        if (style.aedl())
        {
            using (OutlinePen pen = aibm(style))
            {
                canvas.lpr(pen, x, y, width, height);
            }
        }
    }

    public static void FillPointLine(Canvas canvas, Point start, Point end, BrushStyle2 style)
    {
        PointF startF = new PointF(start.X, start.Y);
        PointF endF = new PointF(end.X, end.Y);
        FillLine(canvas, startF, endF, style);
    }

    public static void FillIntRectangle(Canvas canvas, Rectangle rectangle, BrushStyle2 style)
    {
        RectangleF rectangleF = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        FillRectangle(canvas, rectangleF, style);
    }

    public static bool IsPointOutside(Point point, Rectangle rectangle)
    {
        PointF pointF = new PointF(point.X, point.Y);
        RectangleF rectangleF = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        return IsOutside(pointF, rectangleF);
    }

    public static bool IsPointFOutside(PointF point, Rectangle rectangle)
    {
        RectangleF rectangleF = new RectangleF(rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height);
        return IsOutside(point, rectangleF);
    }

    public static bool IsPointOutsideF(Point point, RectangleF rectangle)
    {
        PointF pointF = new PointF(point.X, point.Y);
        return IsOutside(pointF, rectangle);
    }
}
