/*
 * Builds one closed polyline that outlines a rectangle centred on the origin. StartAngle sets its
 * size along X and EndAngle its size along Y. Each corner is then passed through PointMath2.Rotate
 * with Radius and offset by Center.
 */
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class RectangleIgesDrawer : IgesCurveBase2
{
    public override IIgesDrawable[] CreateDrawables(IDrawableProperties properties)
    {
        double x0 = -StartAngle / 2;
        double y0 = -EndAngle / 2;

        Point3D begin = new Point3D(x0, y0, Center.Z);
        Point3D end = new Point3D(x0, y0 + EndAngle, Center.Z);

        Point3D br = new Point3D(x0 + StartAngle, y0, Center.Z);
        Point3D bl = new Point3D(br.X, end.Y, Center.Z);

        // The order begin, end, bl, br, begin visits the four corners and repeats the first, so
        // the polyline closes. For example, StartAngle 4 and EndAngle 2 give (-2,-1), (-2,1),
        // (2,1), (2,-1), (-2,-1).
        Point3D[] data = new Point3D[]
        {
            begin,
            end,
            bl, br,
            begin
        };

        for (int i = 0; i < data.Length; i++)
        {
            var p = PointMath2.Rotate(data[i], Radius); //rotate
            p = PointMath2.Add(p, Center); //offset
            data[i] = p;
        }

        IIgesDrawable polyline = new Polyline(properties, data);

        return new IIgesDrawable[] { polyline };
    }
}
