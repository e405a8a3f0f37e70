/// <summary>
/// Each GetBuilder call returns a new DimensionSettings as the builder.
/// </summary>
[TagAttribute]
internal sealed class HandlerFactory2 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new DimensionSettings();
    }
}
