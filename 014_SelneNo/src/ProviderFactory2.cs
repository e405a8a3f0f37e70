/// <summary>
/// Every GetTransformer call returns a new StyledEntity.
/// </summary>
[Tag]
internal sealed class ProviderFactory2 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new StyledEntity();
    }
}
