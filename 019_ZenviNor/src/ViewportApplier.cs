/// <summary>
/// Shifts the context's viewport rectangle by the record's two values, each cast to int, then has
/// the context recompute its base transform.
/// </summary>
internal sealed class ViewportApplier : EntityReaderBase
{
    internal override void
    ReadFrom
    (ShapeRecord5 record, RenderBridge renderer, DeviceContext2 context)
    {
        PairRecord3 offset = (PairRecord3)record;
        context.GetViewportRect().Offset((int)offset.GetFirst(), (int)offset.GetSecond());
        context.UpdateBaseTransform();
    }
}
