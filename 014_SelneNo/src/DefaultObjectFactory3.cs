/// <summary>
/// Supplies a new TextEntity2 as the transformer on every GetTransformer call.
/// </summary>
[TagAttribute]
internal sealed class DefaultObjectFactory3 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new TextEntity2();
    }
}
