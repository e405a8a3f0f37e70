/// <summary>
/// Casts the key to a handle record and passes that record's handle to the device context's
/// HandleMessage.
/// </summary>
internal sealed class BitmapOperation : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        HandleRecord record = (HandleRecord)key;
        context.HandleMessage(record.GetHandle());
    }
}
