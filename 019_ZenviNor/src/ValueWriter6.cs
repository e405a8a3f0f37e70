/// <summary>
/// Casts the key to HandleHolder2 and sets its handle as the context's encoder.
/// </summary>
internal sealed class ValueWriter6 : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        HandleHolder2 holder = (HandleHolder2)key;
        context.SetEncoder(holder.GetHandle());
    }
}
