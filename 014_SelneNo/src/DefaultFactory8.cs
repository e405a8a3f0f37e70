/// <summary>
/// Builder provider that returns a new HistoryObject on every call.
/// </summary>
[TagAttribute]
internal sealed class DefaultFactory8 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new HistoryObject();
    }
}
