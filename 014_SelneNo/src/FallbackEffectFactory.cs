/// <summary>
/// Every GetBuilder call returns a new ItemList4.
/// </summary>
[Tag]
internal sealed class FallbackEffectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new ItemList4();
    }
}
