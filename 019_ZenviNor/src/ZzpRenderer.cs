/// <summary>
/// Casts the record to a short-value holder and passes its short value to the context's
/// RestoreState.
/// </summary>
internal sealed class ZzpRenderer : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        ShortValueHolder3 holder = (ShortValueHolder3)record;
        context.RestoreState(holder.GetShortValue());
    }
}
