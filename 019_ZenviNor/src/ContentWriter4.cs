/// <summary>
/// Casts the record to a metafile handle holder and sets its handle as the context's mapper.
/// </summary>
internal sealed class ContentWriter4 : ForwardingHandler
{
    protected override void Process(FileCacheKey record, DeviceContext context)
    {
        MetafileHandleHolder holder = (MetafileHandleHolder)record;
        context.SetMapper(holder.GetHandle());
    }
}
