/// <summary>
/// Builder provider whose GetBuilder returns a new NamedComponent on each call.
/// </summary>
[Tag]
internal sealed class RasterDecoderFactory : IBuilderProvider
{
    ///<inheritdoc/>
    public EntityWithChildren GetBuilder()
    {
        return new NamedComponent();
    }
}
