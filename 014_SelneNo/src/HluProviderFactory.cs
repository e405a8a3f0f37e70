/// <summary>
/// Provider whose GetTransformer returns a new DwgPointObject on every call.
/// </summary>
[Tag]
internal sealed class HluProviderFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new DwgPointObject();
    }
}
