/// <summary>
/// Returns a new DocumentSettings2 instance as the builder on every GetBuilder call.
/// </summary>
[Tag]
internal sealed class ItemFactory3 : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new DocumentSettings2();
    }
}
