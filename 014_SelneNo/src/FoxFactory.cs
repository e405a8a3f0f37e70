/// <summary>
/// Returns a fresh DwgLoftedSurface as the transformer on every call.
/// </summary>
[Tag]
internal sealed class FoxFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new DwgLoftedSurface();
    }
}
