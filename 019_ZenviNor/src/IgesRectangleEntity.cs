/*
 * Produces a closed rectangular polyline. Its length along local X is the end parameter, and its
 * height, centred on X, is the start parameter. The rectangle is turned to the direction from
 * points[0] to points[1] and then offset by points[0].
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class IgesRectangleEntity
    : ArcBasedCurveBase
{
    protected override double ComputeRadius()
    {
        double num0 = this.EndParameter;
        return num0;
    }

    protected override double[] GetKnotValues()
    {
        double[] result = new double[1];
        result[0] = this.EndParameter;
        return result;
    }

    protected override IIgesDrawable[] CreateDrawables(Point3D[] points, IDrawableProperties property)
    {
        int index;
        Point3D[] newPoints;
        // With StartParameter 2 and EndParameter 5, the corners are (0,-1), (0,1), (5,1) and
        // (5,-1).
        Point3D leftBottomPoint = new Point3D(0.0, -StartParameter / 2, 0.0);
        Point3D leftTopPoint = new Point3D(0.0, StartParameter / 2, 0.0);
        Point3D rightTopPoint = new Point3D(EndParameter, StartParameter / 2, 0.0);
        Point3D rightBottomPoint = new Point3D(EndParameter, -StartParameter / 2, 0.0);
        // Needs at least two input points; the angle comes from the first two.
        double angle = PointMath2.GetAngle(points[0], points[1]);
        newPoints = new[]
        {
            leftBottomPoint,
            leftTopPoint,
            rightTopPoint,
            rightBottomPoint,
            leftBottomPoint
        };

        for (index = 0; index < newPoints.Length; index++)
        {
            Point3D point = PointMath2.Rotate(newPoints[index], angle);
            newPoints[index] = PointMath2.Add(point, points[0]);
        }

        return new IIgesDrawable[1] { new Polyline(property, newPoints) };
    }
}
