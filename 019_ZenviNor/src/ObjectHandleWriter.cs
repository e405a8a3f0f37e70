/// <summary>
/// Treats the record as a CodeHolder and deletes the context handle named by its Code().
/// </summary>
internal sealed class ObjectHandleWriter : EntityReaderBase
{
    internal override void ReadFrom(ShapeRecord5 record, RenderBridge bridge, DeviceContext2 context)
    {
        CodeHolder holder = (CodeHolder)record;
        context.DeleteHandle(holder.Code());
    }
}
