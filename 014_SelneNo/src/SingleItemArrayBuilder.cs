/// <summary>
/// Returns a one-element array holding just the given element; the value argument is ignored.
/// </summary>
internal sealed class SingleItemArrayBuilder : ArrayBuilderBase
{
    public override PositionedElement[] CreateSingle(float value, PositionedElement element)
    {
        return new PositionedElement[] {element};
    }
}
