/// <summary>
/// Handler that saves the device context's state for every processed key.
/// </summary>
sealed class EndMarkerWriter : ForwardingHandler
{
    protected override void Process(FileCacheKey a, DeviceContext b)
    {
        b.SaveState();
    }
}
