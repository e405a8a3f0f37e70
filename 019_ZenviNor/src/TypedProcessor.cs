/// <summary>
/// Casts each incoming record to RecordState2 and passes it with the device context to the
/// subclass's ProcessCore. Any other record type throws InvalidCastException.
/// </summary>
internal abstract class TypedProcessor : ForwardingRenderer
{
    protected abstract void ProcessCore(RecordState2 data, DeviceContext sts);

    public override void RenderTo(FileCacheKey byte_buffer, DeviceContext Streams)
    {
        var portion_ptr = (RecordState2)byte_buffer;
        ProcessCore(portion_ptr, Streams);
    }
}
