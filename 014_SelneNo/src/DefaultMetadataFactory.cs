/// <summary>
/// Supplies a new CoordinatesSerializer as the transformer on each call.
/// </summary>
[Tag]
internal sealed class DefaultMetadataFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new CoordinatesSerializer();
    }
}
