using System;
using System.Collections.Generic;

using Aspose.PSD;

internal static class GeometryHelper2
{
    /// <summary>
    /// Calculates the line stride.
    /// </summary>
    /// <param name="currentStride">The current stride.</param>
    /// <returns>Returns the calculated stride value.</returns>
    public static uint AlignToFourBytes(uint currentStride)
    {
        uint stride = currentStride;

        uint dMod = 4 - (uint)(currentStride & 3);

        if (dMod != 4)
        {
            stride += dMod;
        }

        return stride;
    }

    /// <summary>
    /// Calculates distance between 2 points.
    /// </summary>
    /// <param name="pointFirst">The first point.</param>
    /// <param name="pointSecond">The second point.</param>
    /// <returns>Distance</returns>
    public static double Distance(PointF pointFirst, PointF pointSecond)
    {
        return Math.Sqrt(Math.Pow(pointFirst.X - pointSecond.X, 2) + Math.Pow(pointFirst.Y - pointSecond.Y, 2));
    }

    /// <summary>
    /// Converts degrees to radians.
    /// </summary>
    /// <param name="degrees">Angle in degrees.</param>
    /// <returns>Angle in radians.</returns>
    public static double DegreesToRadians(double degrees)
    {
        return Math.PI / 180.0 * degrees;
    }

    /// <summary>
    /// Converts radians to degrees.
    /// </summary>
    /// <param name="radians">Angle in radians.</param>
    /// <returns>Angle in degrees.</returns>
    public static double RadiansToDegrees(double radians)
    {
        return 180.0 / Math.PI * radians;
    }

    /// <summary>
    /// Converts two points to rectangle structure.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    /// <returns>Float rectangle instance.</returns>
    public static RectangleF FromPointPairF(PointF start, PointF end)
    {
        double left = Math.Min(start.X, end.X);
        double top = Math.Min(start.Y, end.Y);
        double right = Math.Max(start.X, end.X);
        double bottom = Math.Max(start.Y, end.Y);
        return RectangleF.FromLeftTopRightBottom((float)left, (float)top, (float)right, (float)bottom);
    }

    /// <summary>
    /// Converts two points to rectangle structure.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    /// <returns>Integral rectangle instance.</returns>
    public static Rectangle BoundingRectangle(Point start, Point end)
    {
        int left = Math.Min(start.X, end.X);
        int top = Math.Min(start.Y, end.Y);
        int right = Math.Max(start.X, end.X);
        int bottom = Math.Max(start.Y, end.Y);

        return Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
    }

    /// <summary>
    /// Calculates the middle point of two. (int)
    /// </summary>
    /// <param name="first">The first point.</param>
    /// <param name="second">The second point.</param>
    /// <returns>The middle point.</returns>
    public static Point MidPoint(Point first, Point second)
    {
        // Integer division rounds toward zero, so midpoints of negative coordinates are rounded
        // up.
        return new Point((first.X + second.X) / 2, (first.Y + second.Y) / 2);
    }

    /// <summary>
    /// Calculates the middle point of two. (float)
    /// </summary>
    /// <param name="first">The first point.</param>
    /// <param name="second">The second point.</param>
    /// <returns>The middle point.</returns>
    public static PointF MidPointF(PointF first, PointF second)
    {
        return new PointF((first.X + second.X) / 2, (first.Y + second.Y) / 2);
    }

    /// <summary>
    /// Calculates the middle point of rectangular.
    /// </summary>
    /// <param name="rect">The rectangular.</param>
    /// <returns>The middle point.</returns>
    public static Point CenterOf(Rectangle rect)
    {
        return new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
    }

    /// <summary>
    /// Calculates the middle point of rectangular.
    /// </summary>
    /// <param name="rect">The rectangular.</param>
    /// <returns>The middle point.</returns>
    public static PointF CenterOfF(RectangleF rect)
    {
        return new PointF((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
    }

    /// <summary>
    /// Calculates the middle point of provided point.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>The middle point.</returns>
    public static PointF Centroid(PointF[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(nameof(points));
        }

        if (points.Length > 0)
        {
            float x = 0.0f;
            float y = 0.0f;

            foreach (var point in points)
            {
                x += point.X;
                y += point.Y;
            }

            return new PointF(x / points.Length, y / points.Length);
        }
        else
        {
            // An empty array gives the origin rather than throwing.
            return PointF.Empty;
        }
    }

    /// <summary>
    /// Gets the bounding rectangle for the points.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>Integral rectangle instance.</returns>
    public static Rectangle BoundingBox(Point[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(nameof(points));
        }

        if (points.Length == 0)
        {
            return Rectangle.Empty;
        }

        int minX = int.MaxValue;
        int maxX = int.MinValue;
        int minY = int.MaxValue;
        int maxY = int.MinValue;

        unsafe
        {
            var length = points.Length;
            fixed (Point* p = points)
            {
                for (int i = 0; i < length; i++)
                {
                    Point point = p[i];
                    if (point.X < minX)
                    {
                        minX = point.X;
                    }

                    if (point.X > maxX)
                    {
                        maxX = point.X;
                    }

                    if (point.Y > maxY)
                    {
                        maxY = point.Y;
                    }

                    if (point.Y < minY)
                    {
                        minY = point.Y;
                    }
                }
            }
        }

        // The right and bottom edges are the largest coordinates themselves, so a single point
        // gives a zero-size rectangle.
        return Rectangle.FromLeftTopRightBottom(minX, minY, maxX, maxY);
    }

    /// <summary>
    /// Gets the bounding rectangle for the points.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <returns>Integral rectangle instance.</returns>
    public static Rectangle BoundingBoxOfPaths(List<Point[]> points)
    {
        BoundsAccumulator extremumData = new BoundsAccumulator();
        if (points == null || points.Count == 0)
        {
            return Rectangle.Empty;
        }

        // The first path must contain at least one point; an empty first path throws.
        extremumData.MinX = points[0][0].X;
        extremumData.MinY = points[0][0].Y;
        extremumData.MaxX = extremumData.MinX;
        extremumData.MaxY = extremumData.MinY;

        points.ForEach(delegate (Point[] rectPoints)
        {
            foreach (var rectPoint in rectPoints)
            {
                if (rectPoint.X < extremumData.MinX)
                {
                    extremumData.MinX = rectPoint.X;
                }

                if (rectPoint.X > extremumData.MaxX)
                {
                    extremumData.MaxX = rectPoint.X;
                }

                if (rectPoint.Y > extremumData.MaxY)
                {
                    extremumData.MaxY = rectPoint.Y;
                }

                if (rectPoint.Y < extremumData.MinY)
                {
                    extremumData.MinY = rectPoint.Y;
                }
            }
        });

        return new Rectangle(extremumData.MinX, extremumData.MinY, extremumData.MaxX - extremumData.MinX, extremumData.MaxY - extremumData.MinY);
    }

    private sealed class BoundsAccumulator
    {
        public int MinX;
        public int MinY;
        public int MaxX;
        public int MaxY;
    }

    /// <summary>
    /// Gets the bounding rectangle for the provided points and matrix.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="matrix">The matrix.</param>
    /// <returns>Float rectangle.</returns>
    public static RectangleF TransformedBounds(PointF[] points, Matrix matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(nameof(matrix));
        }

        // The points array is transformed in place, so the caller's data is changed.
        matrix.TransformPoints(points);
        return BoundsOfPoints(points);
    }

    /// <summary>
    /// Calculates the rectangular in defined points grid.
    /// </summary>
    /// <param name="points">The points grid</param>
    /// <returns>The rectangular</returns>
    public static RectangleF BoundsOfPoints(PointF[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(nameof(points));
        }

        if (points.Length == 0)
        {
            return RectangleF.Empty;
        }

        float minX = float.MaxValue;
        float maxX = float.MinValue;
        float minY = float.MaxValue;
        float maxY = float.MinValue;

        unsafe
        {
            var length = points.Length;
            fixed (PointF* p = points)
            {
                for (int i = 0; i < length; i++)
                {
                    PointF point = p[i];
                    if (point.X < minX)
                    {
                        minX = point.X;
                    }

                    if (point.X > maxX)
                    {
                        maxX = point.X;
                    }

                    if (point.Y > maxY)
                    {
                        maxY = point.Y;
                    }

                    if (point.Y < minY)
                    {
                        minY = point.Y;
                    }
                }
            }
        }

        return RectangleF.FromLeftTopRightBottom(minX, minY, maxX, maxY);
    }

    /// <summary>
    /// Calculates the union of the rectangles.
    /// </summary>
    /// <param name="rectangles">The rectangles.</param>
    /// <returns>The rectangular</returns>
    public static RectangleF UnionOfRectangles(RectangleF[] rectangles)
    {
        if (rectangles == null)
        {
            throw new ArgumentNullException(nameof(rectangles));
        }

        // Empty rectangles are skipped, so they do not pull the union toward the origin.
        RectangleF united = RectangleF.Empty;

        foreach (var rect in rectangles)
        {
            if (!rect.IsEmpty)
            {
                if (united.IsEmpty)
                {
                    united = rect;
                }
                else
                {
                    united = RectangleF.Union(rect, united);
                }
            }
        }

        return united;
    }

    /// <summary>
    /// Gets the endpoint of half-line from middle of ellipse to ellipse circuit.
    /// </summary>
    /// <param name="ellipseRect">The rectangle this ellipse is enclosed.</param>
    /// <param name="angle">The rotation angle.</param>
    /// <returns>The endpoint of line.</returns>
    public static PointF PointOnEllipse(RectangleF ellipseRect, double angle)
    {
        double semiMajorAxisLength = ellipseRect.Width / 2; // a define
        double semiMinorAxisLength = ellipseRect.Height / 2; // b define

        double radians = DegreesToRadians(angle); // converts angle from degrees to radians because of math functions application
        // The angle is in degrees and measured from the centre. Width scales the cosine and height
        // scales the sine, so an angle of 0 gives the middle of the right edge.
        float newX = (float)(Math.Cos(radians) * semiMajorAxisLength) + ellipseRect.Left + ellipseRect.Width / 2f;
        float newY = (float)(Math.Sin(radians) * semiMinorAxisLength) + ellipseRect.Top + ellipseRect.Height / 2f;

        return new PointF(newX, newY);
    }

    /// <summary>
    /// Gets the angle of the vector from the center to the point x.
    /// </summary>
    /// <param name="center">The center point.</param>
    /// <param name="x">The point x coordinate.</param>
    /// <param name="x0">The point x0 coordinate.</param>
    /// <returns>The angle.</returns>
    public static double ComputeAngle(PointF center, PointF x, PointF x0)
    {
        double angle = 0;

        // A point directly to the right of the centre gets an angle of 0 without computing
        // anything. Coincident points also give 0, which avoids dividing by zero.
        if (!(center.X < x.X && center.Y == x.Y))
        {
            double cx = Distance(center, x);
            double cx0 = Distance(center, x0);
            if (cx > 0 && cx0 > 0)
            {
                double edge = x.Y - center.Y;
                // Asin only covers -90 to 90 degrees, so points to the left are mirrored with pi
                // minus the angle.
                angle = Math.Asin(edge / cx);
                if (x.X < center.X)
                {
                    angle = Math.PI - angle;
                }
            }
        }

        return angle;
    }

    /// <summary>
    /// Gets the handle position from ellipse coordinates.
    /// </summary>
    /// <param name="center">The center point of the ellipse.</param>
    /// <param name="ellipseEols">The EOLS point of the ellipse.</param>
    /// <param name="edge">The edge point of the ellipse.</param>
    /// <param name="angle">The angle of the handle.</param>
    /// <returns>The handle's point.</returns>
    public static PointF ArcPoint(PointF center, PointF ellipseEols, PointF edge,
        double angle)
    {
        double eolsDistance = Distance(center, ellipseEols);
        double edgeDistance = Distance(center, edge);
        double semiMajorAxisLength = eolsDistance / 2; // a define
        double semiMinorAxisLength = edgeDistance / 2; // b define

        // Reuses the distances already computed instead of measuring them again.
        double ellipseAngle = ComputeAngle(center, ellipseEols, eolsDistance, edgeDistance);
        var handleAngle = DegreesToRadians(angle) + ellipseAngle;

        // The ellipse is centred between the edge point and the EOLS point, not at center.
        var midPoint = MidPointF(edge, ellipseEols);
        return new PointF((float)(Math.Cos(handleAngle) * semiMajorAxisLength + midPoint.X), (float)(Math.Sin(handleAngle) * semiMinorAxisLength + midPoint.Y));
    }

    private static double ComputeAngle(PointF center, PointF x, double cx, double cx0)
    {
        double angle = 0;

        if (!(center.X < x.X && center.Y == x.Y))
        {
            if (cx > 0 && cx0 > 0)
            {
                double edge = x.Y - center.Y;
                angle = Math.Asin(edge / cx);
                if (x.X < center.X)
                {
                    angle = Math.PI - angle;
                }
            }
        }

        return angle;
    }
}
