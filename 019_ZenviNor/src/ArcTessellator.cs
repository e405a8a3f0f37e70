using ZenviNor.Primitives;
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;

/// <summary>
/// Class that implements calculations of new shapes
/// </summary>
internal sealed class ArcTessellator
{
    /// <summary>
    /// Calculates new points for an arc
    /// </summary>
    /// <param name="RadiusX">Value of X radius</param>
    /// <param name="RadiusY">Value of Y radius</param>
    /// <param name="Position">Position point of arc</param>
    /// <param name="Sweep_angle">Sweep angle of arc</param>
    /// <param name="Start_angle">Start angle of arc</param>
    /// <param name="Rotation_angle">Rotation angle of arc</param>
    /// <param name="Precision">Precision of drawing</param>
    /// <returns>New list of points for an arc</returns>
    public static Point3D[] TessellateArc(float RadiusX, float RadiusY, Point3D Position, float Sweep_angle, float Start_angle, float Rotation_angle, RasterizationQualityValue Precision)
    {
        float radianAngle = Rotation_angle;

        return TessellateArc(RadiusX, RadiusY, Position, new Point3D(1, 0, 0, 1), new Point3D(0, 0, 1, 1), Sweep_angle, Start_angle, radianAngle, Precision);
    }

    /// <summary>
    /// Calculates new points for an arc
    /// </summary>
    /// <param name="RadiusX">Value of X radius</param>
    /// <param name="RadiusY">Value of Y radius</param>
    /// <param name="Position">Position point of arc</param>
    /// <param name="Sweep_angle">Sweep angle of arc</param>
    /// <param name="Start_angle">Start angle of arc</param>
    /// <param name="Rotation_angle">Rotation angle of arc</param>
    /// <param name="Precision">Precision of drawing</param>
    /// <returns>New list of points for an arc</returns>
    public static Point3D[] TessellateArc(float RadiusX, float RadiusY, Point3D Position, Point3D Normal, Point3D Rotation, float Sweep_angle, float Start_angle, float Rotation_angle, RasterizationQualityValue Precision)
    {
        //Angle of arc is most important
        if (Sweep_angle == 0 || Single.IsNaN(Sweep_angle) || Single.IsNaN(Start_angle))
            return new Point3D[0] ;

        int roundingNumber = 0;
        if (Sweep_angle % 1 != 0)
            roundingNumber = 1;

        // Direction of travel along the arc; a negative sweep walks clockwise from the start
        // angle.
        int degreeSweep = Sweep_angle < 0 ? -1 : 1;

        // Steps per degree of sweep, not a degree size: higher values give more points.
        var sweepPrecisionStep = ComputeStepSize(Sweep_angle, Precision);

        // One slot per step plus one for the exact end point; a fractional sweep gets an extra
        // slot. Example: sweep 90, High precision: step factor max(1, 10/90) = 1, so 90 points,
        // the last at Start_angle + 90.
        Point3D[] returnValue = new Point3D[(int)(Math.Ceiling(Math.Abs(Sweep_angle) * sweepPrecisionStep) + roundingNumber)];

        Matrix4 coordinateSystemDeltaVector = Matrix4.Scaling(Position.X, Position.Y, Position.Z);
        // Rotation is applied as a Z rotation after the point is built in the arc's own plane.
        Matrix4 rotationRadianMatrix = Matrix4.RotationZTransposed(-Rotation_angle);

        // All points except the last are placed on the regular step grid.
        for (int i = 0; i < returnValue.Length-1; i++)
        {
            returnValue[i] = BuildArc(RadiusX, RadiusY, coordinateSystemDeltaVector, Normal, Rotation, i/ sweepPrecisionStep *degreeSweep+ Start_angle, rotationRadianMatrix);
        }
        // The last point is set from the exact sweep so the arc always ends at Start_angle +
        // Sweep_angle, whatever the step rounding.
        returnValue[returnValue.Length - 1] = BuildArc(RadiusX, RadiusY, coordinateSystemDeltaVector, Normal, Rotation, Sweep_angle + Start_angle, rotationRadianMatrix);

        return returnValue;
    }

    internal static float ComputeStepSize(float Sweep_angle, RasterizationQualityValue Precision)
    {
        // At least one step per degree; sweeps under 10 degrees get more, e.g. sweep 2 gives 5
        // steps per degree. A zero sweep never reaches here, because the caller returns early.
        var sweepPrecisionStep = Math.Max(1, Math.Abs(10 / Sweep_angle));
        switch (Precision)
        {
            // Medium keeps a quarter of the points, Low a tenth; any other value keeps the full
            // count.
            case RasterizationQualityValue.Medium:
                sweepPrecisionStep /= 4;
                break;
            case RasterizationQualityValue.Low:
                sweepPrecisionStep /= 10;
                break;
        }

        return sweepPrecisionStep;
    }

    /// <summary>
    /// Recalculates points for an full ellipse
    /// </summary>
    /// <param name="RadiusX">Value of X radius</param>
    /// <param name="ratio">Value of ratio</param>
    /// <param name="Position">Position point of arc</param>
    /// <param name="StartAngle">Start angle of arc</param>
    /// <param name="EndAngle">End angle of arc</param>
    /// <param name="numberOfSegments">Number of segments for drawing</param>
    /// <returns>New list of points for an arc</returns>
    public static Point3D[] SampleArcRange(float RadiusX, float ratio, Point3D Position, Point3D Normal, Point3D Rotation, float StartAngle, float EndAngle, int numberOfSegments)
    {
        // Angles arrive in radians and are walked in whole degrees.
        int intStartAngle = (int)Math.Round(GeometryMath.RadiansToDegrees(StartAngle), 0);
        int intEndAngle = (int)Math.Round(GeometryMath.RadiansToDegrees(EndAngle), 0);

        //Step, aka degree increment between dots
        int deltaStartAngleEndAngle = (int)Math.Max(Math.Round((double)(intEndAngle - intStartAngle) / (double)(numberOfSegments - 1), 0), 1);

        List<Point3D> returnValue = new List<Point3D>();

        Matrix4 coordinateSystemDeltaVector = Matrix4.Scaling(Position.X, Position.Y, Position.Z);

        // The end angle is included only when it falls exactly on a step, so the last sample can
        // stop short of EndAngle.
        for (int i = intStartAngle; i <= intEndAngle; i += deltaStartAngleEndAngle)
        {
            Point3D newPoint = BuildArc(RadiusX, RadiusX * ratio, coordinateSystemDeltaVector, Normal, Rotation, i);
            returnValue.Add(newPoint);
        }

        return returnValue.ToArray();
    }

    /// <summary>
    /// Recalculates points for an ellipse
    /// </summary>
    /// <param name="RadiusX">Value of X radius</param>
    /// <param name="ratio">Value of ratio</param>
    /// <param name="Position">Origin point of arc</param>
    /// <param name="AngleOfNewPoint">Angle of new point</param>
    /// <returns>Coordinates of new point</returns>
    public static Point3D SamplePointAt(float RadiusX, float ratio, Point3D Position, Point3D Normal, Point3D Rotation, float AngleOfNewPoint)
    {
        // The value is converted to degrees, which BuildArc expects despite the variable name.
        float radAngle = GeometryMath.RadiansToDegrees(AngleOfNewPoint);

        Matrix4 coordinateSystemDeltaVector = Matrix4.Scaling(Position.X, Position.Y, Position.Z);
        return BuildArc(RadiusX, RadiusX * ratio, coordinateSystemDeltaVector, Normal, Rotation, radAngle);
    }

    /// <summary>
    /// Calculates new coordinate of a point based on given data
    /// </summary>
    /// <param name="RadiusX">Value of X radius</param>
    /// <param name="RadiusY">Value of Y radius</param>
    /// <param name="coordSystemMoveVector">Matrix of translation of origin of vector</param>
    /// <param name="NormalVector">Normal of system</param>
    /// <param name="RotationVector">Vector defined rotation around third axe</param>
    /// <param name="currentSweepAngle">Desired angle</param>
    /// <returns>New point, calculated using parameters</returns>
    private static Point3D BuildArc(float RadiusX, float RadiusY, Matrix4 coordSystemMoveVector, Point3D NormalVector, Point3D RotationVector, float currentSweepAngle)
    {
        // Uses a default Matrix4 as the rotation, as the ellipse paths pass no 2D rotation.
        return BuildArc(RadiusX, RadiusY, coordSystemMoveVector, NormalVector, RotationVector, currentSweepAngle, new Matrix4());
    }

    /// <summary>
    /// Calculates new coordinate of a point based on given data
    /// </summary>
    /// <param name="RadiusX">Value of X radius</param>
    /// <param name="RadiusY">Value of Y radius</param>
    /// <param name="coordSystemMoveVector">Matrix of translation of origin of vector</param>
    /// <param name="NormalVector">Normal of system</param>
    /// <param name="RotationVector">Vector defined rotation around third axe</param>
    /// <param name="currentSweepAngle">Desired angle</param>
    /// <param name="rotationRadianMatrix">Matrix of rotation combined cos and sin from given angle</param>
    /// <returns>New point, calculated using parameters</returns>
    private static Point3D BuildArc(float RadiusX, float RadiusY, Matrix4 coordSystemMoveVector, Point3D NormalVector, Point3D RotationVector, float currentSweepAngle, Matrix4 rotationRadianMatrix)
    {
        Point3D tempVertex = new Point3D();
        double cos, sin;

        // Second in-plane axis; RadiusX runs along NormalVector and RadiusY along this cross
        // product.
        Point3D axisRotateVector = Point3D.CrossProduct(RotationVector, NormalVector);

        // currentSweepAngle is in degrees and is converted to radians here.
        double degSweepAngle = currentSweepAngle * Math.PI / 180;
        sin = Math.Sin(degSweepAngle);
        cos = Math.Cos(degSweepAngle);


        tempVertex.X = (float)((RadiusX * cos) * NormalVector.X + (RadiusY * sin) * axisRotateVector.X);
        tempVertex.Y = (float)((RadiusX * cos) * NormalVector.Y + (RadiusY * sin) * axisRotateVector.Y);
        tempVertex.Z = (float)((RadiusX * cos) * NormalVector.Z + (RadiusY * sin) * axisRotateVector.Z);

        tempVertex.W = 1;

        // Rotation before translation, so the rotation acts about the arc's own centre, not about
        // the world origin.
        tempVertex.ApplyTransformMatrix(rotationRadianMatrix);//'apply 2D rotation
        tempVertex.ApplyTransformMatrix(coordSystemMoveVector);

        return tempVertex;
    }

    /// <summary>
    /// Creates set of points defining new bulgey arc
    /// </summary>
    /// <param name="bulge">Value of bulge</param>
    /// <param name="p1">Start point</param>
    /// <param name="p2">End point</param>
    /// <param name="quality">Rasterisation quality level</param>
    /// <returns>Set of point</returns>
    public static Point3D[] BulgeArc(Point3D p1, Point3D p2, double bulge, RasterizationQualityValue quality)
    {
        //Sagitta-Versine method described here https://stackoverflow.com/a/13058379
        double lat1;
        double r;

        // Bulge is tan(included angle / 4), so this recovers the included angle; e.g. bulge 1
        // gives a half circle (pi).
        double incAngle = 4 * Math.Atan(bulge);
        double distance = Point3D.Distance(p1, p2);

        // Coincident end points have no arc; a single point avoids dividing by zero below.
        if (distance == 0)
            return new Point3D[] { p2 };

        // Sagitta (arc height) from the chord length; e.g. chord 2, bulge 1 gives 1.
        lat1 = distance * Math.Tan(incAngle / 4) / 2;
        // Radius from sagitta s and chord d: (4s² + d²) / 8s; chord 2, sagitta 1 gives radius 1.
        r = (4 * lat1 * lat1 + distance * distance) / (8 * lat1);

        int sign = 1;
        if (bulge < 0)
        {
            sign = -1;
        }

        double deg, lat;
        double vectDirX, vectDirY;
        vectDirX = (p2.X - p1.X) / distance;
        vectDirY = (p2.Y - p1.Y) / distance;
        // Distance from the chord midpoint to the centre; rounding can make the root argument
        // slightly negative, so NaN is treated as 0.
        deg = Math.Sqrt(r * r - distance * distance / 4);
        if (Double.IsNaN(deg))
            deg = 0;
        double cx = (p1.X + p2.X) / 2 - sign * deg * vectDirY, cy = (p1.Y + p2.Y) / 2 + sign * deg * vectDirX;
        // When the sagitta is larger than the radius (more than a half circle), the centre lies on
        // the other side of the chord.
        if (Math.Abs(r) < Math.Abs(lat1))
        {
            cx = (p1.X + p2.X) / 2 + sign * deg * vectDirY;
            cy = (p1.Y + p2.Y) / 2 - sign * deg * vectDirX;

        }
        //находим углы начала и конца
        double currAngle1, currAngle2;
        currAngle1 = GeometryMath.GetAngle(new Vector3D2(cx, cy), new Vector3D2(p1.X, p1.Y));

        currAngle2 = GeometryMath.GetAngle(new Vector3D2(cx, cy), new Vector3D2(p2.X, p2.Y));

        float p1Angle = (float)currAngle1;
        float p2Angle = (float)currAngle2;

        lat = 0;
        // Angles are mirrored for positive bulge so the sweep below comes out with the right sign.
        if (sign > 0)
        {
            p1Angle = GeometryMath.Negate(p1Angle);
            p2Angle = GeometryMath.Negate(p2Angle);
        }
        p1Angle = GeometryMath.NormalizeAngle(p1Angle);
        p2Angle = GeometryMath.NormalizeAngle(p2Angle);

        // Sweep is the normalised difference of end and start angle, negated back for negative
        // bulge.
        lat = p2Angle - p1Angle;
        lat = GeometryMath.NormalizeAngle((float)lat);
        if (sign < 0)
        {
            lat = GeometryMath.Negate((float)lat);
        }

        Point3D newPoint = new Point3D(cx, cy, 0, 1);
        r = Math.Abs(r);
        return TessellateArc((float)r,
            (float)r,
            newPoint,
            (float)lat,
            GeometryMath.NormalizeAngle(GeometryMath.Negate((float)currAngle1)),
            0,
            quality);
    }

    /// <summary>
    /// Finds the intersections of a segment with a circle
    /// </summary>
    /// <param name="start">Start point of segment</param>
    /// <param name="end">End point of segment</param>
    /// <param name="center">Center of circle</param>
    /// <param name="radius">Radius of circle</param>
    /// <param name="startAngle">Start angle of arc</param>
    /// <param name="sweepAngle">Sweep angle of arc</param>
    /// <param name="isOnArc">Whether an inner intersection lies on the arc</param>
    /// <returns>Two intersection points, or null when there are none</returns>
    internal static Cad2DPoint[] IntersectCircleSegment(Cad2DPoint start, Cad2DPoint end, Cad2DPoint center, double radius, double startAngle, double sweepAngle, out bool isOnArc)
    {
        Cad2DPoint[] intersections = null;
        isOnArc = false;

        double dirX = end.X - start.X;
        double dirY = end.Y - start.Y;
        double quadA = dirX * dirX + dirY * dirY;
        double quadB = 2 * (dirX * (start.X - center.X) + dirY * (start.Y - center.Y));
        double quadC = (start.X - center.X) * (start.X - center.X) + (start.Y - center.Y) * (start.Y - center.Y) - radius * radius;
        double discriminant = quadB * quadB - 4 * quadA * quadC;

        // A near-zero-length segment or a line that misses or only touches the circle yields null.
        if (quadA <= 0.0001 || discriminant <= 0)
            return intersections;

        intersections = new Cad2DPoint[2];

        // Parameter along the segment for the root; the float cast drops precision before the
        // 0.0001 snap.
        double factor = (float)((-quadB + Math.Sqrt(discriminant)) / (2 * quadA));
        if (Math.Abs(factor) < 0.0001)
            factor = 0;
        Cad2DPoint first = new Cad2DPoint(start.X + factor * dirX, start.Y + factor * dirY);
        double toEnd = end.Distance(first);
        // Hits at the segment ends are snapped to the exact end points and not tested against the
        // arc.
        if (start.Distance(first) < 0.0001)
        {
            intersections[0] = start;
        }
        else if (toEnd < 0.0001)
        {
            intersections[0] = end;
        }
        else
        {
            isOnArc = IsAngleInRange(center, first, startAngle, sweepAngle);
            intersections[0] = first;
        }

        factor = (float)((-quadB - Math.Sqrt(discriminant)) / (2 * quadA));
        if (Math.Abs(factor) < 0.0001)
            factor = 0;
        Cad2DPoint second = new Cad2DPoint(start.X + factor * dirX, start.Y + factor * dirY);
        toEnd = end.Distance(second);
        if (start.Distance(second) < 0.0001)
        {
            intersections[1] = start;
        }
        else if (toEnd < 0.0001)
        {
            intersections[1] = end;
        }
        else
        {
            // isOnArc is true when any interior hit tested lies on the arc.
            isOnArc = isOnArc || IsAngleInRange(center, second, startAngle, sweepAngle);
            intersections[1] = second;
        }

        return intersections;
    }

    private static bool IsAngleInRange(Cad2DPoint center, Cad2DPoint point, double startAngle, double sweepAngle)
    {
        // Reference is only used as a direction: the unit X axis.
        Cad2DPoint reference = new Cad2DPoint(1, 0);
        Cad2DPoint direction = new Cad2DPoint(point.X - center.X, point.Y - center.Y);
        double dot = reference.X * direction.X + reference.Y * direction.Y;
        double angle = Math.Atan2(reference.X * direction.Y - reference.Y * direction.X, dot);
        double endAngle = startAngle + sweepAngle;
        // Treats the range as a clockwise sweep: angle must lie between endAngle and startAngle,
        // with 0.0001 tolerance at the end.
        return (angle > endAngle || Math.Abs(angle - endAngle) <= 0.0001) && angle <= startAngle;
    }

    /// <summary>
    /// Calculates the included angle and radius of a bulge arc
    /// </summary>
    /// <param name="bulge">Value of bulge</param>
    /// <param name="start">Start point</param>
    /// <param name="end">End point</param>
    /// <returns>Included angle and radius</returns>
    internal static double[] BulgeToArcParams(double bulge, Point2D start, Point2D end)
    {
        double incAngle = 4 * Math.Atan(bulge);
        double distance = start.Distance(end);
        double sagitta = distance * Math.Tan(incAngle / 4) / 2;
        // Same sagitta formula as BulgeArc; a zero bulge gives a zero sagitta and an infinite or
        // NaN radius.
        double radius = (4 * sagitta * sagitta + distance * distance) / (8 * sagitta);
        return new double[] { incAngle, radius };
    }
}
