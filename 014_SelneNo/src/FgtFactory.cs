/// <summary>
/// Hands out a new DwgLayoutRecord on every GetBuilder call.
/// </summary>
[Tag]
internal sealed class FgtFactory : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new DwgLayoutRecord();
    }
}
