/*
 * Turns a CAD helix entity into sampled 3D points and into a single open polyline drawn with a
 * round-join pen. Convert and GetPoints sample every 0.1 radian, and GetPointArrays samples every
 * 0.5 radian into a single array. CalculatePoints derives the start radius, the per-turn radius
 * change, the start angle and the rise per radian from the helix. It then projects each sampled
 * point through a block or renderer transform.
 */
using System;
using System.Collections.Generic;

using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;

internal sealed class HelixConverter : EntityRendererBase
{
    /// <inheritdoc />
    public override CadEntityTypeName GetEntityType()
    {
        return CadEntityTypeName.HELIX;
    }

    /// <inheritdoc />
    public override NodeBase5 Convert(CadEntityBase cadObject, CadRenderer renderer, TransformEntry entry)
    {
        List<Vector3D2> helixPoints = CalculatePoints(cadObject, renderer, 0.1);

        ShapeGroup line = new ShapeGroup(DashPatternHelper.CreatePenWithJoin(entry, LineJoinStyle.Round));
        line.AddChild(PathGeometry3.FromPointsAndClosed(helixPoints.ToArray(), false));

        return line;
    }

    /// <inheritdoc />
    public override List<Vector3D2> GetPoints(CadEntityBase cadObject, CadRenderer renderer)
    {
        return CalculatePoints(cadObject, renderer, 0.1);
    }

    /// <inheritdoc />
    public override List<Vector3D2[]> GetPointArrays(CadEntityBase cadObject, CadRenderer renderer)
    {
        List<Vector3D2[]> k = new List<Vector3D2[]>();

        // The coarser 0.5 step yields about a fifth as many points as GetPoints for the same
        // helix.
        k.Add(CalculatePoints(cadObject, renderer, 0.5).ToArray());
        return k;
    }

    private static List<Vector3D2> CalculatePoints(CadEntityBase cadObject, CadPageRenderer cadWrapper, double precision)
    {
        CadHelix helix = (CadHelix)cadObject;

        Cad3DPoint start = helix.AxisBasePoint;
        Cad3DPoint center = helix.StartPoint;
        // The start radius rz is the distance from AxisBasePoint to StartPoint, and dr is how much
        // the radius grows each turn to reach helix.Radius after TurnsNumber turns.
        double rz = Math.Sqrt(Math.Pow(start.X - center.X, 2) +
                              Math.Pow(start.Y - center.Y, 2) +
                              Math.Pow(start.Z - center.Z, 2));
        double turns = helix.TurnsNumber;
        double dr = (helix.Radius - rz) / turns;

        // Measures the distance from the center to a point rz along +X from the axis base; this
        // distance is the third side of a triangle whose other two sides are both rz.
        double radiusAtStart = Math.Sqrt(Math.Pow(rz + start.X - center.X, 2) +
                                         Math.Pow(start.Y - center.Y, 2) +
                                         Math.Pow(start.Z - center.Z, 2));

        double startAngle = Math.Acos((2 * rz * rz - radiusAtStart * radiusAtStart) / (2 * rz * rz));
        if (center.Y < start.Y)
        {
            startAngle = 2 * Math.PI - startAngle;
        }

        double mult = helix.Handedness == CadHorizontalDirection.Right ? 1 : -1;
        // The rise per radian is TurnLength/2π. For example, a TurnLength of 4π gives 2, so z
        // reaches 4π after one turn. A zero TurnLength gives a flat spiral.
        double factor = helix.TurnLength == 0 ? 0 : helix.TurnLength / (2 * Math.PI);

        // Both branches multiply by a scaling matrix built from the axis base point's coordinates;
        // the block branch also applies the extrusion matrix of the axis vector.
        Matrix4 matrix = cadWrapper.UseBlockTransform()
            ? (ViewTransformBuilder.ComputeBlockTransform((CadRenderer)cadWrapper) * Matrix4.Scaling((float)start.X, (float)start.Y, (float)start.Z) *
               ViewTransformBuilder.CreateExtrusionMatrix(helix.AxisVector))
            : (((CadRenderer)cadWrapper).GetTransform()
               * Matrix4.Scaling((float)start.X, (float)start.Y, (float)start.Z));

        List<Vector3D2> resultPoints = new List<Vector3D2>();

        // Angle 2π·turns itself is excluded. For example, turns = 1 and a step of 0.5 give angles
        // 0, 0.5 … 6.0, which is 13 points.
        for (double i = 0; i < 2 * Math.PI * turns; i += precision)
        {
            // The radius grows linearly with the angle, so it is rz at the start and rz+dr after
            // one full turn.
            double radiusScale = rz + dr * i / (2 * Math.PI);
            double x = radiusScale * Math.Cos(i * mult + startAngle);
            double y = radiusScale * Math.Sin(i * mult + startAngle);
            double z = i * factor;

            if (cadWrapper.UseBlockTransform())
            {
                resultPoints.Add(PointQuantizer2.QuantizeRaw(new Point3D(x, y, z), matrix, null, cadWrapper.GetRasterizationQuality()));
            }
            else
            {
                resultPoints.Add(EntityRendererBase.ProjectPoint(x, y, z, matrix, cadWrapper.GetRasterizationQuality()));
            }
        }

        return resultPoints;
    }
}
