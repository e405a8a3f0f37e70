/// <summary>
/// A provider that returns a new SkylightBackground on every GetBuilder call.
/// </summary>
[TagAttribute]
internal sealed class ItemFactory2 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new SkylightBackground();
    }
}
