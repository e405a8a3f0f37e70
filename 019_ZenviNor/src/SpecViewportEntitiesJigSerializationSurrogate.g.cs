internal sealed class ItemSerializer2 : ForwardingHandler
{
    protected override void Process(FileCacheKey obj, DeviceContext context)
    {
        var sessionState = (SessionState)obj;
        context.SetMappingMode(sessionState.GetState());
        context.UpdateMappingTransform();
    }
}
