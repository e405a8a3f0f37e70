/// <summary>
/// Returns a new VertexDefinition on every GetTransformer call, never a shared instance.
/// </summary>
[TagAttribute]
internal sealed class ShadowFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new VertexDefinition();
    }
}
