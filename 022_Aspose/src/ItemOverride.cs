/// <summary>
/// Pairs a double Value with a DoubleQuad Range as public mutable fields.
/// </summary>
internal sealed class ItemOverride
{
    public double Value;

    public DoubleQuad Range;
}
