/// <summary>
/// Returns a new ProxyEntity on every GetTransformer call, never a shared instance.
/// </summary>
[TagAttribute]
internal sealed class BlurFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new ProxyEntity();
    }
}
