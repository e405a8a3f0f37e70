/// <summary>
/// Process ignores both the key and the context and does nothing.
/// </summary>
internal sealed class EmptyHandler : ProcessorBase4
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
    }
}
