/// <summary>
/// Casts the key to a state record and restores the context to that record's state index.
/// </summary>
internal sealed class ItemWriter : ForwardingHandler
{
    protected override void Process(FileCacheKey key, DeviceContext context)
    {
        StateRecord record = (StateRecord)key;
        context.RestoreState(record.GetStateIndex());
    }
}
