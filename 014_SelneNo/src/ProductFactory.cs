/// <summary>
/// Each call supplies a new, empty TableContent as the builder.
/// </summary>
[Tag]
internal sealed class ProductFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new TableContent();
    }
}
