/// <summary>
/// Casts the record to ContextHolder4 and registers its context as a handle; other record types
/// throw on the cast.
/// </summary>
internal sealed class LffRecordWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        context.RegisterHandle(((ContextHolder4)record).GetContext());
    }
}
