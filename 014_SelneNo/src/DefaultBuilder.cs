/// <summary>
/// Supplies a new TableStyleSet each time a builder is requested.
/// </summary>
[Tag]
internal sealed class DefaultBuilder : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new TableStyleSet();
    }
}
