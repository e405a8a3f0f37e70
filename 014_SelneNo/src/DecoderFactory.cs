/// <summary>
/// Each GetTransformer call returns a new BoundedShape.
/// </summary>
[TagAttribute]
internal sealed class DecoderFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new BoundedShape();
    }
}
