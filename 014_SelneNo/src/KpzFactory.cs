/// <summary>
/// Returns a new LightweightPolyline on each GetTransformer call, never a shared instance.
/// </summary>
[TagAttribute]
internal sealed class KpzFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new LightweightPolyline();
    }
}
