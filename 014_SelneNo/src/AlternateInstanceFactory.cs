/// <summary>
/// Supplies a new ValueBinding as the builder on each GetBuilder call.
/// </summary>
[Tag]
internal sealed class AlternateInstanceFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new ValueBinding();
    }
}
