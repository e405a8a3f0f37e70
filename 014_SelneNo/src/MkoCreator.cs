/// <summary>
/// Each GetTransformer call creates a new CoordinateBlock and returns it cast to StyledElement.
/// </summary>
[TagAttribute]
internal sealed class MkoCreator : IHasTransformer {
    public StyledElement GetTransformer() => (StyledElement)new CoordinateBlock();
}
