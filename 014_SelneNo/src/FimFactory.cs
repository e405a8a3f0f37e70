/// <summary>
/// Returns a new ItemCollectionHolder on each GetBuilder call, never a shared instance.
/// </summary>
[TagAttribute]
internal sealed class FimFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new ItemCollectionHolder();
    }
}
