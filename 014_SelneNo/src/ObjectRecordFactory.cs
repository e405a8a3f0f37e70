/// <summary>
/// Returns a new ShapeContainer on every call as the transformer.
/// </summary>
[TagAttribute]
internal sealed class ObjectRecordFactory : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new ShapeContainer();
    }
}
