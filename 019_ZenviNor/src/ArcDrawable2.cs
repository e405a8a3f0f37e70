/*
 * Turns an arc stored in a mesh container into a list of sampled 3D points, and clones itself over
 * the same container. GetPoints reads three points and two angles from the container, derives a
 * unit direction, two distances and a normal from the points, and passes them to
 * CurveGeometry.GetArcPoint for each sampled angle.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Dwf.Whip.Objects.Drawable;
using Primitives = ZenviNor.Primitives;

internal sealed partial class ArcDrawable2 : BoundedDrawable2
{
    protected override DrawableKind GetFlags()
    {
        return DrawableKind.CMD_CIRCARC3;
    }

    /// <inheritdoc/>
    public override List<Primitives.Point3D> GetPoints()
    {
        MeshShape circularArc = (MeshShape)this.GetContainer();
        Primitives.Point3D vertex1 = new Primitives.Point3D(circularArc.GetIndices()[0], circularArc.GetIndices()[1], circularArc.GetIndices()[2], 1);
        Primitives.Point3D vertex3 = new Primitives.Point3D(circularArc.GetVertices()[0], circularArc.GetVertices()[1], circularArc.GetVertices()[2], 1);
        Primitives.Point3D vertex2 = new Primitives.Point3D(circularArc.GetWeights()[0], circularArc.GetWeights()[1], circularArc.GetWeights()[2], 1);
        // The normal of the three points becomes the rotation argument of every GetArcPoint call.
        // rotStart is the unit vector from vertex1 toward vertex3. If those two points coincide,
        // dis is 0 and its components become NaN.
        Primitives.Point3D rotation = Primitives.Point3D.NormalVector(vertex1, vertex3, vertex2);
        float dis = (float)Primitives.Point3D.Distance(vertex1, vertex3);
        float radius = (float)Primitives.Point3D.Distance(vertex1, vertex2);
        Primitives.Point3D rotStart = new Primitives.Point3D(
            (vertex3.X - vertex1.X) / dis,
            (vertex3.Y - vertex1.Y) / dis,
            (vertex3.Z - vertex1.Z) / dis, 1);

        List<Primitives.Point3D> points = new List<Primitives.Point3D>();
        // Color entries are fractions of a full turn, so 0.25 becomes 90 degrees.
        float angle1 = circularArc.GetColors()[0] * 360;
        float angle2 = circularArc.GetColors()[1] * 360;

        if (angle2 > angle1)
        {
            // The step is the span divided by its rounded value plus one, which keeps it just
            // under one degree. For example, from 0 to 90 the step is 90/91, giving about 92
            // points.
            float add = (angle2 - angle1) / (float)(Math.Round(angle2 - angle1) + 1);
            for (float i = angle1; i <= angle2; i += add)
            {
                Primitives.Point3D point = CurveGeometry.GetArcPoint(dis, radius, vertex1, rotStart, rotation, i, 0);
                points.Add(point);
            }
        }
        else if (angle2 < angle1)
        {
            // A smaller end angle means the sweep wraps: it is sampled from angle1 to 360, then
            // from 0 to angle2. Equal angles take neither branch and return an empty list.
            float add = (360 - angle1) / (float)(Math.Round(360 - angle1) + 1);
            // An angle1 of exactly 360, or an angle2 of 0 below, makes the step 0, so the loop
            // would never advance. The check skips that half instead.
            if (add != 0)
            {
                for (float i = angle1; i <= 360; i += add)
                {
                    Primitives.Point3D point = CurveGeometry.GetArcPoint(dis, radius, vertex1, rotStart, rotation, i, 0);
                    points.Add(point);
                }
            }

            add = angle2 / (float)(Math.Round(angle2) + 1);
            if (add != 0)
            {
                for (float i = 0; i <= angle2; i += add)
                {
                    Primitives.Point3D point = CurveGeometry.GetArcPoint(dis, radius, vertex1, rotStart, rotation, i, 0);
                    points.Add(point);
                }
            }
        }

        return points;
    }

    /// <inheritdoc/>
    internal override DwfWhipDrawable CloneDrawable()
    {
        // The clone wraps the same container object, and the new instance is then handed to
        // FillClone.
        var circularArc3 = new ArcDrawable2((this.GetContainer() as MeshShape));
        this.FillClone(circularArc3);
        return circularArc3;
    }
}
