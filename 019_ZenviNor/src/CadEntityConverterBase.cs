/*
 * Turns an entity given by corner points and an extrusion vector, both supplied by subclasses,
 * into a closed outline. Convert builds a line shape, hatches it in some views, and fills it with
 * the closed path from GetPoints. GetPoints reorders the corners, drops repeated ones and projects
 * them through the renderer transform. GetProjectedPolylines instead projects the raw corners
 * through the block transform.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.Primitives;
using System.Collections.Generic;

internal abstract class CadEntityConverterBase : EntityRendererBase
{
    protected abstract List<Cad3DPoint> GetCornerPoints(CadEntityBase a);

    protected abstract Cad3DPoint GetExtrusionVector(CadEntityBase a);

    public override NodeBase5 Convert(CadEntityBase a, CadRenderer b, TransformEntry c)
    {
        ShapeGroup shape = DashPatternHelper.CreateLine(c, b);
        // A hatch pattern is attached only when the renderer has a dimension or the view is axis
        // aligned; otherwise the shape stays a plain outline.
        if (b.GetDimension() != null || ViewTransformBuilder.IsAxisAlignedView(b))
        {
            shape.SetHatchPattern(HatchFactory.CreateHatchPattern(ResourceStrings2.GetString(-923319220), 0.0, c.GetOwner(), b.GetBackgroundColor(), false));
        }
        PathGeometry3 hatchBound = PathGeometry3.FromPointsAndClosed(GetPoints(a, b).ToArray(), true);
        shape.AddGeometry(hatchBound);
        return shape;
    }

    public override List<Vector3D2> GetPoints(CadEntityBase a, CadRenderer b)
    {
        List<Cad3DPoint> list = GetCornerPoints(a);
        // Swaps the third and fourth corners before the ring walk; the indexing needs at least
        // four corners or it throws.
        Cad3DPoint value = list[2];
        list[2] = list[3];
        list[3] = value;
        List<Cad3DPoint> list2 = new List<Cad3DPoint>();
        for (int i = 0; i <= list.Count - 1; i++)
        {
            // Each point is kept only if it differs from its successor, with the last point
            // wrapping to the first, so repeated neighbours collapse; corners A,A,B,C keep A,B,C
            // in this loop.
            Cad3DPoint cad3DPoint = list[i == list.Count - 1 ? 0 : (i + 1)];
            if (list[i].DistanceTo(cad3DPoint) > 0.0)
            {
                list2.Add(list[i]);
            }
        }
        if (!list[list.Count - 1].Equals(list[0]))
        {
            list2.Add(list[list.Count - 1]);
        }
        List<Vector3D2> list3 = new List<Vector3D2>();
        Matrix4 transform = b.GetTransform() * ViewTransformBuilder.CreateExtrusionMatrix(GetExtrusionVector(a));
        using (List<Cad3DPoint>.Enumerator enumerator = list2.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                Cad3DPoint point = enumerator.Current;
                list3.Add(EntityRendererBase.ProjectPoint(point, transform, b.GetRasterizationQuality()));
            }
        }
        return list3;
    }

    public override List<Vector3D2[]> GetProjectedPolylines(CadEntityBase a, CadRenderer b)
    {
        List<Cad3DPoint> list = GetCornerPoints(a);
        // Unlike GetPoints, corners go through the block transform from ViewTransformBuilder, keep
        // their order and repeats, and are quantized raw; the result is one polyline.
        Matrix4 transform = ViewTransformBuilder.ComputeBlockTransform(b) * ViewTransformBuilder.CreateExtrusionMatrix(GetExtrusionVector(a));
        Vector3D2[] array = new Vector3D2[list.Count];
        for (int i = 0; i < list.Count; i++)
        {
            array[i] = PointQuantizer2.QuantizeRaw(new Point3D(list[i].X, list[i].Y, list[i].Z), transform, null, b.GetRasterizationQuality());
        }
        return new List<Vector3D2[]>
        {
            array
        };
    }
}
