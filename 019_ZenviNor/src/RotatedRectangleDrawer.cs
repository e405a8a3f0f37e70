/*
 * Builds one closed polyline through start, two computed points and start again, taking Z from the
 * start point. Both points lie StartParameter along the start-to-end angle from
 * PointMath2.GetAngle, shifted sideways by plus and minus half of EndParameter. For example, angle
 * 0, StartParameter 4 and EndParameter 2 from (0,0) give (4,1) and (4,-1). ComputeRadius returns
 * EndParameter, and no knot values are given.
 */
using System;
using ZenviNor.FileFormats.Iges.Drawables;
using ZenviNor.Primitives;

internal sealed class RotatedRectangleDrawer : ArcBasedCurveBase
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
        Point3D start = points[0];
        Point3D end = points[1];
        double angle = PointMath2.GetAngle(start, end);
        double firstX = start.X + StartParameter * Math.Cos(angle) + EndParameter * Math.Sin(angle + Math.PI) / 2d;
        double secondX = start.X + StartParameter * Math.Cos(angle) - EndParameter * Math.Sin(angle + Math.PI) / 2d;
        double firstY = start.Y + StartParameter * Math.Sin(angle) + EndParameter * Math.Cos(angle) / 2d;
        double secondY = start.Y + StartParameter * Math.Sin(angle) - EndParameter * Math.Cos(angle) / 2d;
        Point3D first = new Point3D(firstX, firstY, start.Z);
        Point3D second = new Point3D(secondX, secondY, start.Z);
        Point3D[] outline = new Point3D[] { start, first, second, start };
        IIgesDrawable polyline = new Polyline(properties, outline);
        return new IIgesDrawable[] { polyline };
    }
}
