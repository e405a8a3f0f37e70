/// <summary>
/// Returns a new DefaultEntity on every GetBuilder call, with nothing cached.
/// </summary>
[Tag]
internal sealed class StandardFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new DefaultEntity();
    }
}
