/*
 * Turns a cone element into path segments, one line from the apex to each sampled point on the
 * base circle. Nothing is produced unless the Collada input, the holder, the cone and its radius
 * and angle are all present, and the holder is a BoneSet with a non-empty edge map. The apex
 * height is derived from the radius and the half-angle. The segments are remapped through the edge
 * map before AddPathSegments receives them. TryReadInputs never supplies bounds.
 */
using System;
using ZenviNor.FileFormats.Collada.FileParser.Elements;
using ZenviNor.Primitives;
using System.Collections.Generic;
internal sealed class ConeElementProcessor : PathSegmentWriter
{
    internal override void ReadNode(ElementHolder holder, ContainerElement container, ColladaGeometryBuilder builder, Collada collada)
    {
        if (collada == null || collada.Items == null || holder == null || !(container is VisitableNode2))
        {
            return;
        }
        Cone cone = holder.Element() as Cone;
        if (cone == null || (double.IsNaN(cone.Radius) || float.IsNaN(cone.Angle)))
        {
            return;
        }
        IContextProvider contextProvider = holder as IContextProvider;
        if (contextProvider != null)
        {
            contextProvider.Initialize();
        }
        this.GetControllerOf(holder);
        BoneSet boneSet = holder as BoneSet;
        if (boneSet == null || boneSet.GetEdgeMap() == null || boneSet.GetEdgeMap().Count <= 0)
        {
            return;
        }
        List<IndexedItemSet> list = new List<IndexedItemSet>();
        // The step is a tenth of a full turn, so the base circle is sampled every 36 degrees,
        // starting at angle 0.
        double num = 6.2831853071795862 / 10.0;
        // This is the apex height, radius / tan(angle), with the angle taken in radians. For
        // example, radius 2 and angle π/4 give height 2.
        double num2 = (double)cone.Radius / Math.Tan((double)cone.Angle);
        for (double num3 = 0.0; num3 < 6.2831853071795862; num3 += num)
        {
            double x = (double)cone.Radius * Math.Cos(num3);
            double y = (double)cone.Radius * Math.Sin(num3);
            Point3D[] pts = new Point3D[]
            {
                new Point3D(0.0, 0.0, num2),
                new Point3D(x, y, 0.0)
            };
            ContourNode[] segments = new ContourNode[]
            {
                new ContourNode(pts[0], true, pts[1])
            };
            // Each set holds a single segment that runs from the apex (0, 0, height) to a base
            // point (x, y, 0).
            list.Add(new IndexedItemSet(segments));
        }
        IndexedItemSet[] array = ColladaHelper.ResolveFaceEdges(list.ToArray(), boneSet.GetEdgeMap());
        this.AddPathSegments(holder, array, container);
    }
    internal override bool TryReadInputs(ElementHolder holder, Collada collada, out Vector3D2 min, out Vector3D2 max)
    {
        min = null;
        max = null;
        // No bounds are computed for cones, so both outputs are null and the result is false.
        return false;
    }
}
