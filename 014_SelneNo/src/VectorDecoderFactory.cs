/// <summary>
/// Builder provider whose GetBuilder returns a new CadDrawingSettings2 on each call.
/// </summary>
[Tag]
internal sealed class VectorDecoderFactory : IBuilderProvider
{
    ///<inheritdoc/>
    public EntityWithChildren GetBuilder()
    {
        return new CadDrawingSettings2();
    }
}
