/*
 * Turns CAD ellipses into 3D point lists by reusing the circle exporter and overriding how angles,
 * radii and axis direction are read. The major radius is the length of the major end point, and
 * the minor radius is that length times the axis ratio.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.ImageOptions;
using ZenviNor.Primitives;

internal sealed class EllipseExporter : CircleEntityExporter
{
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.ELLIPSE;
    }

    public override List<Vector3D2> CollectEntities(CadEntityBase entity, CadRenderer renderer, Matrix4 matrix, bool useDegrees)
    {
        CadEllipse ellipse = (CadEllipse)entity;
        // When degrees are requested, the entity's angles are rewritten in place for the base call
        // and then converted back, so the entity is left holding radians.
        if (useDegrees)
        {
            ellipse.StartAngle = GeometryMath.RadiansToDegrees(ellipse.StartAngle);
            ellipse.EndAngle = GeometryMath.RadiansToDegrees(ellipse.EndAngle);
        }

        List<Vector3D2> result = base.CollectEntities(entity, renderer, matrix, useDegrees);

        if (useDegrees)
        {
            ellipse.StartAngle = GeometryMath.DegreesToRadians(ellipse.StartAngle);
            ellipse.EndAngle = GeometryMath.DegreesToRadians(ellipse.EndAngle);
        }

        return result;
    }

    protected override void GetArcAngles(CadCircle circle, bool useDegrees, out float startAngle, out float sweepAngle)
    {
        CadEllipse ellipse = (CadEllipse)circle;
        double start = ellipse.StartAngle;
        double end = ellipse.EndAngle;
        // Angles count as already in degrees when useDegrees is set or the ellipse came from a
        // hatch. Only in that case does a zero CounterClockwize reverse the direction.
        bool reversed = (useDegrees || ellipse.FromHatch) && ellipse.CounterClockwize == 0;

        if (!useDegrees && !ellipse.FromHatch)
        {
            start = GeometryMath.RadiansToDegrees(start);
            end = GeometryMath.RadiansToDegrees(end);
        }

        bool isFullEllipse = false;
        // A full turn is found from the raw difference before normalizing. For example, 0 and 2π
        // radians become 0° and 360°, whose difference lies within about 1e-4 of 360, so the sweep
        // returned is exactly 360.
        if (!useDegrees && !ellipse.FromHatch && Math.Abs(end - start - 360d) < 9.999999747378752E-05)
        {
            isFullEllipse = true;
        }

        start = GeometryMath.NormalizeAngle(start);
        end = GeometryMath.NormalizeAngle(end);

        if (reversed)
        {
            start = GeometryMath.ReverseAngle(start);
            end = GeometryMath.ReverseAngle(end);
        }

        startAngle = (float)start;
        if (isFullEllipse)
        {
            sweepAngle = 360f;
            return;
        }

        // Without reversal a negative sweep wraps forward: start 270 and end 90 give -180, which
        // becomes 180. When reversed, a positive sweep drops by 360, so 90 becomes -270.
        double sweep = end - start;
        if (reversed)
        {
            if (sweep > 0d)
            {
                sweep -= 360d;
            }
        }
        else if (sweep < 0d)
        {
            sweep = 360d + sweep;
        }

        sweepAngle = (float)sweep;
    }

    protected override List<Vector3D2> TessellateArc(
        float startAngle,
        float sweepAngle,
        Point3D center,
        Point3D majorAxis,
        float radius,
        float axisRatio,
        float elevation,
        RasterizationQualityValue quality,
        Matrix4 matrix,
        float thickness,
        Cad3DPoint extrusion,
        RasterizationQualityValue lineQuality)
    {
        Point3D normal = new Point3D(extrusion.X, extrusion.Y, extrusion.Z);
        // An extrusion with all components near zero has no direction, so the Z axis is used as
        // the normal.
        if (Math.Abs(normal.X) < 9.999999747378752E-05)
        {
            if (Math.Abs(normal.Y) < 9.999999747378752E-05 && Math.Abs(normal.Z) < 9.999999747378752E-05)
            {
                normal = new Point3D(0d, 0d, 1d, 1d);
            }
        }

        Point3D[] points = ArcTessellator.TessellateArc(startAngle, sweepAngle, center, majorAxis, normal, radius, axisRatio, elevation, quality);
        List<Vector3D2> result = new List<Vector3D2>();
        for (int i = 0; i < points.Length; i++)
        {
            points[i].Transform(matrix);
            result.Add(new Vector3D2(points[i].X, points[i].Y, points[i].Z));
        }

        return result;
    }

    protected override Vector3D2[] QuantizeArc(
        float startAngle,
        float sweepAngle,
        Point3D center,
        Point3D normal,
        float radius,
        float axisRatio,
        Point3D majorAxis,
        RasterizationQualityValue quality,
        float thickness,
        RasterizationQualityValue pointQuality,
        Matrix4 matrix)
    {
        // Unlike TessellateArc, elevation is fixed at 0, and PointQuantizer2 applies the matrix to
        // each point.
        Point3D[] points = ArcTessellator.TessellateArc(startAngle, sweepAngle, center, majorAxis, normal, radius, axisRatio, 0f, quality);
        Vector3D2[] result = new Vector3D2[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            result[i] = PointQuantizer2.QuantizeRaw(points[i], matrix, null, pointQuality);
        }

        return result;
    }

    protected override float GetScaleFactor(CadRenderer renderer, CadCircle circle)
    {
        // This is the length of the major end point vector; for example, (3, 4, 0) gives 5.
        return (float)((CadEllipse)circle).MajorEndPoint.DistanceTo(new Cad3DPoint());
    }

    protected override float GetRadiusRatio(CadRenderer renderer, CadCircle circle)
    {
        return (float)(this.GetScaleFactor(renderer, circle) * ((CadEllipse)circle).AxisRatio);
    }

    protected override Point3D GetXAxisPoint(CadCircle circle, double scale)
    {
        CadEllipse ellipse = (CadEllipse)circle;
        // When scale is the major length, this gives a unit direction; for example, (3, 4, 0) / 5
        // = (0.6, 0.8, 0).
        return new Point3D(ellipse.MajorEndPoint.X / scale, ellipse.MajorEndPoint.Y / scale, ellipse.MajorEndPoint.Z / scale);
    }
}
