/// <summary>
/// Supplies a new DimensionOptionsPanel as its transformer on each call.
/// </summary>
[Tag]
internal sealed class DefaultRendererFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new DimensionOptionsPanel();
    }
}
