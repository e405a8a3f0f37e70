/*
 * Builds a single open polyline from three vertices. Its middle vertex is the first input point.
 * Its two ends sit EndParameter apart across a point StartParameter along the angle between the
 * first two input points. ComputeRadius reports EndParameter, and there are no knot values.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class RotatedRectangleDrawable : ArcBasedCurveBase
{
    protected override double ComputeRadius()
    {
        return EndParameter;
    }

    protected override double[] GetKnotValues()
    {
        return new double[0];
    }

    protected override IIgesDrawable[] CreateDrawables(Point3D[] points, IDrawableProperties properties)
    {
        Point3D first = points[0];
        Point3D second = points[1];
        double angle = PointMath2.GetAngle(first, second);
        // At least two points are required. For example, with an angle of 0, StartParameter 2,
        // EndParameter 4 and the first point at the origin, the ends are (2, 2) and (2, -2). The
        // polyline then runs (2,2), (0,0), (2,-2).
        double x1 = first.X + StartParameter * System.Math.Cos(angle) + EndParameter * System.Math.Sin(angle + 3.141592653589793) / 2d;
        double x2 = first.X + StartParameter * System.Math.Cos(angle) - EndParameter * System.Math.Sin(angle + 3.141592653589793) / 2d;
        double y1 = first.Y + StartParameter * System.Math.Sin(angle) + EndParameter * System.Math.Cos(angle) / 2d;
        double y2 = first.Y + StartParameter * System.Math.Sin(angle) - EndParameter * System.Math.Cos(angle) / 2d;
        Point3D start = new Point3D(x1, y1, first.Z);
        Point3D end = new Point3D(x2, y2, first.Z);
        Point3D[] vertices = new[] { start, first, end };
        IIgesDrawable polyline = new Polyline(properties, vertices);
        return new[] { polyline };
    }
}
