/*
 * A polyline node that can be visited, transformed in place and cloned, and a colour transform
 * that forces full alpha before applying the combined transform.
 */
using System;

[Serializable]
internal sealed partial class Polyline2 : PointSequence3
{
    internal override void Visit(VisualNode visitor)
    {
        if (IsEnabled())
        {
            visitor.VisitGre(this);
        }
    }

    public override void Write(Transform2 transform)
    {
        if (transform == null)
        {
            return;
        }
        // Points are copied into an array so TransformPoints handles them in one call. X and Y
        // come back transformed, while Z is the original Z times GetZScale, so any Z the transform
        // writes is not used.
        Vector3D2[] points = new Vector3D2[GetPoints().Count];
        for (int i = 0; i < GetPoints().Count; i++)
        {
            points[i] = GetPoints()[i];
        }
        transform.TransformPoints(points);
        for (int i = 0; i < points.Length; i++)
        {
            GetPoints()[i] = new Vector3D2(points[i].GetX(), points[i].GetY(), GetPoints()[i].GetZ() * transform.GetZScale());
        }
    }

    public override NodeBase5 Clone()
    {
        // The copy gets the same kind and a new Vector3D2 built from each point's coordinates.
        Polyline2 copy = new Polyline2(GetKind());
        for (int i = 0; i < GetPoints().Count; i++)
        {
            Vector3D2 point = GetPoints()[i];
            copy.GetPoints().Add(new Vector3D2(point.GetX(), point.GetY(), point.GetZ()));
        }
        return copy;
    }
}

internal sealed class ViewportTransform : TransformState, IEntityFactory<ObjectHandle3, CurvePoint>
{
    public ColorRgba Tint = new ColorRgba(1f, 1f, 1f, 1f);

    public ViewportTransform()
    {
    }

    public CurvePoint Create(ObjectHandle3 handle)
    {
        // The input alpha is replaced by 1 before the combined transform is applied.
        return new CurvePoint(ColorRgba.Transform(combinedTransform, handle.Value.WithAlpha(1f)));
    }

    /// <summary>
    /// Returns Tint whatever point is passed; Tint defaults to opaque white.
    /// </summary>
    public ColorRgba Serialize(CurvePoint point)
    {
        return Tint;
    }
}
