/// <summary>
/// Extends a mapping's point to four components with 1 last, transforms it by combinedTransform and
/// pairs it with the attribute; Serialize returns that transformed value.
/// </summary>
internal sealed class GeometryConverter2 : TransformState, IEntityFactory<Mapping, PointPair2>
{
    public PointPair2 Create(Mapping mapping)
    {
        ColorRgba transformed = ColorRgba.Transform(combinedTransform, mapping.Point.ToRgba(1f));
        return new PointPair2(transformed, mapping.Attribute);
    }

    public ColorRgba Serialize(PointPair2 pair)
    {
        return pair.First;
    }
}
