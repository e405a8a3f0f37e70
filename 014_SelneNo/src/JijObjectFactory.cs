/// <summary>
/// Transformer provider returning a new GeometryNode on every call.
/// </summary>
[Tag]
internal sealed class JijObjectFactory : IHasTransformer
{
    public StyledElement GetTransformer() => new GeometryNode();
}
