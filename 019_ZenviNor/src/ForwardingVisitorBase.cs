/// <summary>
/// A record player that forwards each record step to a target handler, which subclasses supply
/// through GetTarget. BeginRecord calls HandleFirst, EndRecord calls HandleSecond and ExecuteRecord
/// calls HandleThird. ExecuteRecord is sealed, so subclasses cannot change that step, while they
/// may still override the begin and end steps. Subclasses must also implement ProcessNode and
/// TryProcess.
/// </summary>
internal abstract class ForwardingVisitorBase : RecordPlayer
{
    public abstract RecordHandlerBase2 GetTarget();

    public abstract void ProcessNode(FileCacheKey key, DeviceContext context);

    internal abstract bool TryProcess(FileCacheKey key, DeviceContext context);

    protected override void BeginRecord(FileCacheKey key, DeviceContext context)
    {
        RecordHandlerBase2 target = GetTarget();
        target.HandleFirst(key, context);
    }

    protected override void EndRecord(FileCacheKey key, DeviceContext context)
    {
        RecordHandlerBase2 target = GetTarget();
        target.HandleSecond(key, context);
    }

    protected sealed override void ExecuteRecord(FileCacheKey key, DeviceContext context)
    {
        RecordHandlerBase2 target = GetTarget();
        target.HandleThird(key, context);
    }
}
