/// <summary>
/// Supplies a new LightListView as the builder on each GetBuilder call.
/// </summary>
[Tag]
internal sealed class DefaultInstanceFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new LightListView();
    }
}
