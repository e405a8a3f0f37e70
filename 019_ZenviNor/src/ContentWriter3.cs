/// <summary>
/// Casts the record to a handle holder and registers its handle with the context; a record of any
/// other type throws InvalidCastException at the cast.
/// </summary>
internal sealed class ContentWriter3 : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        HandleHolder5 holder = (HandleHolder5)record;
        context.RegisterHandle(holder.GetHandle());
    }
}
