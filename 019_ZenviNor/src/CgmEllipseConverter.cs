/*
 * Converts a CGM ellipse command, given as a center and two conjugate diameter end points, into a
 * 181-point polyline passed through the renderer's current state. In bounds-only mode the points
 * only widen the renderer's bounds and null is returned. Otherwise they form a ShapeGroup with the
 * default line style applied.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.Primitives;

internal sealed class CgmEllipseConverter : CgmCommandBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override Dictionary<ClassCode, int> ClassCodeCounts()
    {
        // Reports a single class-code entry: the graphical primitive class with the value 17.
        return new Dictionary<ClassCode, int> { { ClassCode.GraphicalPrimitiveElements, 17 } };
    }

    public override ShapeGroup ConvertEllipse(Command command, CgmRenderer renderer, bool boundsOnly)
    {
        EllipseElement ellipax = (EllipseElement)command;

        if (ellipax == null)
        {
            return null;
        }

        int idx;

        double x;

        double y;

        Matrix4 transform = CreateState(renderer);

        List<Vector3D2> point = new List<Vector3D2>();

        Point3D data;

        x = ellipax.Center.X;
        y = ellipax.Center.Y;

        double startSegm = 0, stopSegm = 2 * Math.PI, segmCount = 180;

        // Each radius is the distance from the center to a diameter end point, and the rotation is
        // the angle of the first end point.
        double radiusX = Math.Sqrt(Math.Pow(ellipax.FirstConjugateDiameterEndPoint.X - x, 2) + Math.Pow(ellipax.FirstConjugateDiameterEndPoint.Y - y, 2));
        double radiusY = Math.Sqrt(Math.Pow(ellipax.SecondConjugateDiameterEndPoint.X - x, 2) + Math.Pow(ellipax.SecondConjugateDiameterEndPoint.Y - y, 2));

        double rotateRad = Math.Atan2(ellipax.FirstConjugateDiameterEndPoint.Y - y, ellipax.FirstConjugateDiameterEndPoint.X - x);

        // idx runs from 0 to 180 inclusive, giving 181 points in 2° steps. The last angle equals
        // 2π, which brings the curve back to its start.
        for (idx = 0; idx <= segmCount; idx++)
        {
            double currSegm = startSegm + (double)idx / segmCount * (stopSegm - startSegm);

            double _x1m = radiusX * Math.Cos(currSegm);
            double _y1m = radiusY * Math.Sin(currSegm);

            // The axis-aligned point is rotated by rotateRad and then moved to the center. For
            // example, radii 2 and 1 with a rotation of π/2 map angle 0 to (x, y + 2).
            double _x1 = _x1m * Math.Cos(rotateRad) - _y1m * Math.Sin(rotateRad);
            double _y1 = _x1m * Math.Sin(rotateRad) + _y1m * Math.Cos(rotateRad);

            data = new Point3D();
            data.X = _x1 + x;
            data.Y = _y1 + y;
            // The renderer transform from CreateState is applied through gjmq before X, Y and Z
            // are copied out.
            data.gjmq(transform);

            point.Add(new Vector3D2(data.X, data.Y, data.Z));
        }

        if (boundsOnly)
        {
            renderer.ExpandBounds(point);
            return null;
        }

        ShapeGroup result = ShapeGroup.FromShapes(point.ToArray(), false);
        ApplyDefaultLineStyle(result, renderer, command);
        return result;
    }
}
