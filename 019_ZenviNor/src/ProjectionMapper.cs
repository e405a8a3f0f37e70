/// <summary>
/// Converts an endpoint pair into a vertex. The first point, extended with w = 1, goes through the
/// combined and base transforms. The second point, extended with w = 0, goes through the inverse
/// transform. Serialize turns a vertex's normalized color field and its normal into a lighting
/// value, using the stored slot record, and returns it with w = 1.
/// </summary>
internal sealed class ProjectionMapper : EntityWithItemsBase, IEntityFactory<EndpointPair, Vertex>
{
    public NamedSlotRecord source;

    public ProjectionMapper(NamedSlotRecord a) => this.source = a;

    public Vertex Create(EndpointPair a)
    {
        ColorRgba position = a.First.ToVector4(1f);
        return new Vertex(ColorRgba.Transform(combinedTransform, position), ColorRgba.Transform(baseTransform, position).ToVector3(), ColorRgba.Transform(inverseTransform, a.Second.ToVector4(0.0f)).ToVector3());
    }

    public ColorRgba Serialize(Vertex a)
    {
        return SurfaceMaterial.AccumulateLighting(EntityItems, this.source, a.Color.SafeNormalized(), a.Normal, Placement).ToVector4(1f);
    }
}
