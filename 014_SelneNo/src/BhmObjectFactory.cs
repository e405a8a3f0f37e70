/// <summary>
/// Supplies a fresh BlockLinearParametersRecord as the builder on every GetBuilder call.
/// </summary>
[TagAttribute]
internal sealed class BhmObjectFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new BlockLinearParametersRecord();
    }
}
