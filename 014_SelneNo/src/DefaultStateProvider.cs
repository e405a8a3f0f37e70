/// <summary>
/// Returns a fresh ShapeSettings2 as the transformer on every GetTransformer call.
/// </summary>
[TagAttribute]
internal sealed class DefaultStateProvider : IHasTransformer {
    public StyledElement GetTransformer() {
        return new ShapeSettings2();
    }
}
