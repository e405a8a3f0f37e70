/// <summary>
/// Casts the record to ScaledValue and sets the context's point size from its amount.
/// </summary>
internal sealed class NodeSerializer5 : ForwardingHandler
{
    protected override void Process(FileCacheKey record, DeviceContext context)
    {
        ScaledValue value = (ScaledValue)record;
        context.SetPointSize(value.GetAmount());
    }
}
