/// <summary>
/// Supplies a transformer by returning a new Solid3DObject on every call.
/// </summary>
[TagAttribute]
internal sealed class DefaultFactoryProvider : IHasTransformer {
    public StyledElement GetTransformer() {
        return new Solid3DObject();
    }
}
