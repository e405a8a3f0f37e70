/// <summary>
/// Routes every record execution to Apply; because ExecuteRecord is sealed, subclasses cannot
/// replace that routing.
/// </summary>
internal abstract class SealedPipelineStage : RecordPlayer
{
    internal abstract void Apply(FileCacheKey key, DeviceContext context);

    protected sealed override void ExecuteRecord(FileCacheKey key, DeviceContext context)
    {
        Apply(key, context);
    }
}
