/// <summary>
/// A provider that returns a new DropShadowEffect on every GetTransformer call.
/// </summary>
[TagAttribute]
internal sealed class EntityFactory2 : IHasTransformer
{
    public StyledElement GetTransformer()
    {
        return new DropShadowEffect();
    }
}
