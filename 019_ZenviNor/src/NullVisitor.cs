/// <summary>
/// Forwarding handler whose Process override is empty, so every key and context passed to it is
/// ignored.
/// </summary>
internal sealed class NullVisitor : ForwardingHandler {
    protected override void Process(FileCacheKey key, DeviceContext context) {
    }
}
