/// <summary>
/// Supplies a new PlaceholderObject each time a builder is requested.
/// </summary>
[TagAttribute]
internal sealed class TableObjectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new PlaceholderObject();
    }
}
