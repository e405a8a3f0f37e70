/// <summary>
/// Seals record execution so that subclasses implement only Apply, which receives the same key and
/// context unchanged.
/// </summary>
internal abstract class ArrayWriterBase : RecordPlayer
{
    protected sealed override void ExecuteRecord(FileCacheKey key, DeviceContext context)
    {
        Apply(key, context);
    }
    internal abstract void Apply(FileCacheKey key, DeviceContext context);
}
