/// <summary>
/// Returns a fresh RegionResourceBlock as the transformer on every call.
/// </summary>
[Tag]
internal sealed class HoqFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new RegionResourceBlock();
    }
}
