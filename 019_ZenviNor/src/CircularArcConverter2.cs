/*
 * Converts a CGM circular-arc-centre-close command into a polyline of 361 points. The points sweep
 * counterclockwise from the start vector to the end vector and are transformed by the matrix from
 * CreateState. In bounds-only mode the points only widen the renderer's bounds and null is
 * returned. Otherwise a ShapeGroup is built, closed for CHORD closure and given two radial
 * segments to the centre for PIE closure. Other command types yield null.
 */
using ZenviNor.FileFormats.Cgm.Commands;
using ZenviNor.FileFormats.Cgm.Enums;
using ZenviNor.Primitives;
using System.Collections.Generic;

internal sealed class CircularArcConverter2 : CgmCommandBase
{
    [System.Runtime.CompilerServices.SpecialName]
    public override Dictionary<ClassCode, int> ClassCodeCounts()
    {
        Dictionary<ClassCode, int> dictionary = new Dictionary<ClassCode, int>();
        dictionary.Add(ClassCode.GraphicalPrimitiveElements, 16);
        return dictionary;
    }

    public override ShapeGroup ConvertCircularArc(Command command, CgmRenderer renderer, bool boundsOnly)
    {
        CircularArcCentreClose circularArcCentreClose = command as CircularArcCentreClose;
        if (circularArcCentreClose == null)
        {
            return null;
        }

        Matrix4 matrix4 = CreateState(renderer);
        List<Vector3D2> list = new List<Vector3D2>();
        double x = circularArcCentreClose.Center.X;
        double y = circularArcCentreClose.Center.Y;
        double radius = circularArcCentreClose.Radius;
        double startAngle = System.Math.Atan2(circularArcCentreClose.StartDeltaY / radius, circularArcCentreClose.StartDeltaX / radius);
        double endAngle = System.Math.Atan2(circularArcCentreClose.EndDeltaY / radius, circularArcCentreClose.EndDeltaX / radius);
        // Forces a positive counterclockwise sweep. A start of π/2 and an end of 0 becomes an end
        // of 2π, a 3π/2 sweep, and equal angles become a full circle.
        if (endAngle < startAngle || System.Math.Abs(endAngle - startAngle) < 0.0001)
        {
            endAngle += 2.0 * System.Math.PI;
        }

        // The segment count is fixed whatever the sweep, and i runs up to segments inclusive, so
        // the first point sits at startAngle and the last at endAngle.
        int segments = 360;
        for (int i = 0; i <= segments; i++)
        {
            double angle = startAngle + (endAngle - startAngle) * (double)i / (double)segments;
            double pointX = System.Math.Cos(angle) * radius + x;
            double pointY = System.Math.Sin(angle) * radius + y;
            Point3D point3D = new Point3D(pointX, pointY, 0.0);
            point3D.gjmq(matrix4);
            list.Add(new Vector3D2(point3D.X, point3D.Y, point3D.Z));
        }

        if (boundsOnly)
        {
            renderer.ExpandBounds(list);
            return null;
        }

        bool closed = circularArcCentreClose.Type == ClosureType.CHORD;
        ShapeGroup shapeGroup = ShapeGroup.FromShapes(list.ToArray(), closed);
        ApplyDefaultLineStyle(shapeGroup, renderer, command);
        if (circularArcCentreClose.Type == ClosureType.PIE)
        {
            // The centre goes through the same matrix as the arc points, so the radial lines meet
            // list[0] and the last point exactly.
            Point3D centrePoint = new Point3D(x, y, 0.0);
            centrePoint.gjmq(matrix4);
            Vector3D2 centre = new Vector3D2(centrePoint.X, centrePoint.Y, centrePoint.Z);
            shapeGroup.AddChild(PathGeometry3.FromPointsAndClosed(new Vector3D2[2] { list[0], centre }, false));
            shapeGroup.AddChild(PathGeometry3.FromPointsAndClosed(new Vector3D2[2] { centre, list[list.Count - 1] }, false));
        }

        return shapeGroup;
    }
}
