/*
 * Reads PointCount 3D points from IGES parameters, six slots per point, with x, y and z at offsets
 * 3, 4 and 5. For example, point 1 reads slots 9 to 11. Points must be sized first.
 */
using System.Drawing.Drawing2D;

internal sealed class Point3DArrayLoader : PolylineDrawableFactory {
    protected override void ReadPoints(ContextScope scope) {
        int index = 0;
        while (index < PointCount) {
            double x = IgesNumberReader.__n0ab3596bfc14fa181f436394(scope, 3 + index * 6);
            double y = IgesNumberReader.__n0ab3596bfc14fa181f436394(scope, 4 + index * 6);
            double z = IgesNumberReader.__n0ab3596bfc14fa181f436394(scope, 5 + index * 6);
            Points[index] = new ZenviNor.Primitives.Point3D(x, y, z);
            index++;
        }
    }
}
