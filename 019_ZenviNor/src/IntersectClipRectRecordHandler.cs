/// <summary>
/// Transforms the record's state bounds by the device transform combined with the world matrix,
/// sets the host matrix from the untransformed bounds, and adds the transformed handle to the host
/// bounds.
/// </summary>
internal sealed class IntersectClipRectRecordHandler : ElementOperation
{
    protected override void ApplyTo(FileCacheKey a, DeviceContext b)
    {
        IntRectangle c = ((ContainerRecord)a).GetState().GetBounds();
        StoreHandle g = new StoreHandle(c);
        AffineMatrix8 i = b.GetTransform();
        i.Multiply(b.BuildWorldMatrix());
        g.Apply(i);
        b.SetHostMatrix(c);
        b.GetHostBounds().Add(g);
    }
}
