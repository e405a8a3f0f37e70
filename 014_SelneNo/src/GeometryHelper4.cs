using System;
using SelneNo;

/// <summary>
/// Geometry helper methods.
/// </summary>
[Label]
internal static class GeometryHelper4
{
    /// <summary>
    /// Calculates the word alignment.
    /// </summary>
    /// <param name="haf">The halfword.</param>
    /// <returns>The value rounded up to a multiple of four.</returns>
    public static uint AlignToFourBytes(uint haf)
    {
        // The value is rounded up to the next multiple of four. For example, 5 becomes 8 and 8
        // stays 8.
        uint result = haf;
        uint extraBytes = 4 - (haf & 0x3);

        // A remainder of 0 gives extraBytes of 4, which means no padding is needed. Values within
        // 3 of uint.MaxValue wrap around.
        if (extraBytes != 4)
            result += extraBytes;

        return result;
    }

    /// <summary>
    /// Gets the distance between the specified points.
    /// </summary>
    /// <param name="pointa">The pointa.</param>
    /// <param name="pointb">The pointb.</param>
    /// <returns>The distance.</returns>
    public static double GetDistance(PointF pointa, PointF pointb)
    {
        return Math.Sqrt(Math.Pow(pointa.X - pointb.X, 2) + Math.Pow(pointa.Y - pointb.Y, 2));
    }

    /// <summary>
    /// Convert degrees to radians.
    /// </summary>
    /// <param name="angle">Angle in degree.</param>
    /// <returns>Angle in radian.</returns>
    public static double DegreesToRadians(double angle)
    {
        // This factor is pi divided by 180.
        return (0.017453292519943295) * angle;
    }

    /// <summary>
    /// Convert radians to degrees.
    /// </summary>
    /// <param name="radians">Angle in radian.</param>
    /// <returns>Angle in degree.</returns>
    public static double RadiansToDegrees(double radians)
    {
        // This factor is 180 divided by pi.
        return (57.29577951308232) * radians;
    }

    /// <summary>
    /// Gets the bounding rectangle.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    /// <returns>RectangleF.</returns>
    public static RectangleF GetBoundingRectangle(PointF start, PointF end)
    {
        float left = Math.Min(start.X, end.X);
        float top = Math.Min(start.Y, end.Y);
        float right = Math.Max(start.X, end.X);
        float bottom = Math.Max(start.Y, end.Y);

        return RectangleF.FromLeftTopRightBottom(left, top, right, bottom);
    }

    /// <summary>
    /// Gets the bounding rectangle.
    /// </summary>
    /// <param name="pointa">The start point.</param>
    /// <param name="pointb">The end point.</param>
    /// <returns>Rectangle.</returns>
    public static Rectangle GetBoundingRectangle(Point pointa, Point pointb)
    {
        int left = Math.Min(pointa.X, pointb.X);
        int top = Math.Min(pointa.Y, pointb.Y);
        int right = Math.Max(pointa.X, pointb.X);
        int bottom = Math.Max(pointa.Y, pointb.Y);

        return Rectangle.FromLeftTopRightBottom(left, top, right, bottom);
    }

    /// <summary>
    /// Surface Middle Point.
    /// </summary>
    /// <param name="first">Point1.</param>
    /// <param name="second">Point2.</param>
    /// <returns>Point.</returns>
    public static Point GetMidpoint(Point first, Point second)
    {
        // Integer division truncates toward zero. For example, the midpoint of x values 1 and 4 is
        // 2.
        return new Point((first.X + second.X) / 2, (first.Y + second.Y) / 2);
    }

    /// <summary>
    /// Surface Middle Point.
    /// </summary>
    /// <param name="pointa">Point1.</param>
    /// <param name="pointb">Point2.</param>
    /// <returns>PointF.</returns>
    public static PointF GetMidpoint(PointF pointa, PointF pointb)
    {
        return new PointF((pointa.X + pointb.X) / 2.0f, (pointa.Y + pointb.Y) / 2.0f);
    }

    /// <summary>
    /// Surface Middle Point.
    /// </summary>
    /// <param name="rect">Rectangle.</param>
    /// <returns>Point.</returns>
    public static Point GetMidpoint(Rectangle rect)
    {
        return new Point((rect.Left + rect.Right) / 2, (rect.Top + rect.Bottom) / 2);
    }

    /// <summary>
    /// Surface Middle Point.
    /// </summary>
    /// <param name="rectf">RectangleF.</param>
    /// <returns>PointF.</returns>
    public static PointF GetMidpoint(RectangleF rectf)
    {
        return new PointF((rectf.Left + rectf.Right) / 2.0f, (rectf.Top + rectf.Bottom) / 2.0f);
    }

    /// <summary>
    /// Compute the center point.
    /// </summary>
    /// <param name="points">points.</param>
    /// <returns>PointF.</returns>
    public static PointF GetMidpoint(PointF[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522682923));
        }

        // An empty array returns the origin rather than dividing by zero.
        if (points.Length == 0)
            return PointF.Empty;

        float pointx = 0.0f, pointy = 0.0f;
        foreach (var pointf in points)
        {
            pointx += pointf.X;
            pointy += pointf.Y;
        }

        return new PointF(pointx / points.Length, pointy / points.Length);
    }

    /// <summary>   
    /// Get the bounding rectangle for a bunch of points.  
    /// </summary>   
    /// <param name="points">Point array.</param>   
    /// <returns>Rectangle.</returns>   
    public static Rectangle
        GetBounds(Point[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522682908));
        }

        if (points.Length == 0)
            return Rectangle.Empty;

        int minx = int.MaxValue;
        int maxx = int.MinValue;
        int miny = int.MaxValue;
        int maxy = int.MinValue;

        foreach (var element in points)
        {
            if (element.X < minx)
                minx = element.X;
            if (element.X > maxx)
                maxx = element.X;
            // Each axis is checked separately, so one point can set both a minimum and a maximum.
            if (element.Y > maxy)
                maxy = element.Y;
            if (element.Y < miny)
                miny = element.Y;
        }

        return Rectangle.FromLeftTopRightBottom(minx, miny,
            maxx, maxy);
    }

    /// <summary>   
    /// Get the bounding rectangle for a bunch of points.  
    /// </summary>   
    /// <param name="points">The PointF array.</param>   
    /// <param name="matrix">Matrix.</param>   
    /// <returns>RectangleF.</returns>   
    public static RectangleF
        GetBounds(PointF[] points, Matrix matrix)
    {
        if (matrix == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522682881));
        }

        // TransformPoints changes the caller's array in place. A null points array reaches this
        // call before the null check in GetBounds.
        matrix.TransformPoints(points);
        return GetBounds(points);
    }

    /// <summary>   
    /// Get the bounding rectangle for a bunch of points.  
    /// </summary>   
    /// <param name="points">The PointF array.</param>   
    /// <returns>RectangleF.</returns>   
    public static RectangleF
        GetBounds(PointF[] points)
    {
        if (points == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522682890));
        }

        if (points.Length == 0)
            return RectangleF.Empty;

        var minx = float.MaxValue;
        var maxx = float.MinValue;
        float miny = float.MaxValue;
        float maxy = float.MinValue;

        foreach (var element in points)
        {
            if (element.X < minx)
                minx = element.X;
            if (element.X > maxx)
                maxx = element.X;
            if (element.Y > maxy)
                maxy = element.Y;
            if (element.Y < miny)
                miny = element.Y;
        }

        return RectangleF.FromLeftTopRightBottom(minx, miny,
            maxx, maxy);
    }

    /// <summary>
    /// Gets the union bounds.
    /// </summary>
    /// <param name="rectangles">The array of RectangleF.</param>
    /// <returns>RectangleF.</returns>
    public static RectangleF GetUnionBounds(RectangleF[] rectangles)
    {
        if (rectangles == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522683135));
        }

        var returnrect = RectangleF.Empty;

        foreach (var rect in rectangles)
        {
            // Empty rectangles are skipped, so they never stretch the union toward the origin. If
            // all are empty, the result is RectangleF.Empty.
            if (!rect.IsEmpty)
            {
                if (returnrect.IsEmpty)
                    returnrect = rect;
                else
                    returnrect = RectangleF.Union(rect, returnrect);
            }
        }

        return returnrect;
    }

    /// <summary>Gets the surface point specified by angle.</summary>
    /// <param name="bounds">The bounding box.</param>
    /// <param name="degrees">The angle.</param>
    /// <returns>Point on the surface.</returns>
    public static PointF GetPointOnEllipse(RectangleF bounds, double degrees)
    {
        var xradi = bounds.Width / 2.0;
        var yradi = bounds.Height / 2.0;
        var angle = DegreesToRadians(degrees);
        // The angle is measured from the centre of the bounds. For example, at 0 degrees in bounds
        // (0, 0, 10, 4) the point is (10, 2).
        return new PointF((float)(Math.Cos(angle) * xradi) + bounds.Left + (bounds.Width / 2),
           (float)(Math.Sin(angle) * yradi) + bounds.Top + (bounds.Height / 2));
    }

    /// <summary>
    /// Gets the angle of the line from the start point to the end point.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    /// <param name="center">The center point.</param>
    /// <returns>Angle.</returns>
    public static double GetAngle(PointF start, PointF end, PointF center)
    {
        var angle = 0.0;
        // A horizontal line pointing in the positive x direction gives an angle of zero straight
        // away.
        if (start.X < end.X && start.Y == end.Y)
            //on the same line
            return angle;
        var r = GetDistance(start, end);
        var longr = GetDistance(start, center);
        if (r > 0.0 && longr > 0.0)
        {
            // Asin gives an angle between -pi/2 and pi/2; when the line points toward smaller x,
            // the angle is mirrored to cover the other half-plane.
            angle = Math.Asin((end.Y - start.Y) / r);
            if (end.X < start.X)
                angle = Math.PI - angle;
        }

        return angle;
    }

    /// <summary>
    /// Gets the surface point specified by angle.
    /// </summary>
    /// <param name="start">The start point.</param>
    /// <param name="end">The end point.</param>
    /// <param name="center">The center point.</param>
    /// <param name="angle">The angle.</param>
    /// <returns>Point on the surface.</returns>
    public static PointF GetArcPoint(PointF start, PointF end, PointF center, double angle)
    {
        var r = GetDistance(start, end);
        var longr = GetDistance(start, center);
        // The ellipse radii are half the start-to-end distance and half the start-to-centre
        // distance, and the ellipse is centred on the midpoint between center and end.
        var xradi = r / (double)2;
        var yradi = longr / (double)2;
        var anglesurface = GetAngle(start, end, r, longr);
        var radi = DegreesToRadians(angle) + anglesurface;
        var c = GetMidpoint(center, end);
        return new PointF((float)(Math.Cos(radi) * xradi + c.X), (float)(Math.Sin(radi) * yradi + c.Y));
    }

    /// <summary>
    /// This does the same as the public GetAngle but reuses distances that have already been
    /// computed.
    /// </summary>
    private static double GetAngle(PointF start, PointF end, double r, double longr)
    {
        var angle = 0.0;
        if (start.X < end.X && start.Y == end.Y)
            //on the same line
            return angle;
        if (r > 0.0 && longr > 0.0)
        {
            angle = Math.Asin((end.Y - start.Y) / r);
            if (end.X < start.X)
                angle = Math.PI - angle;
        }

        return angle;
    }

    public static bool AreApproximatelyEqual(double a, double b, double epsilon)
    {
        var absA = Math.Abs(a);
        var absB = Math.Abs(b);
        var diff = Math.Abs(a - b);

        if (a == b)
        {
            // shortcut, handles infinities
            return true;
        }

        // Near zero a relative error means little, so an absolute test is used with a threshold
        // scaled from the smallest normal double.
        if (a == 0 || b == 0 || absA + absB < 2.2250738585072014E-308)
        {
            // a or b is zero or both are extremely close to it
            // relative error is less meaningful here
            return diff < (epsilon * 2.2250738585072014E-308);
        }

        // use relative error
        return (diff / Math.Min((absA + absB), double.MaxValue)) < epsilon;
    }
}
