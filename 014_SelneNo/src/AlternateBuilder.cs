/// <summary>
/// Supplies a new DwgDataObject each time a builder is requested.
/// </summary>
[Tag]
internal sealed class AlternateBuilder : IBuilderProvider
{
    public EntityWithChildren GetBuilder()
    {
        return new DwgDataObject();
    }
}
