/// <summary>
/// Binary operator that yields true when the left numeric value exceeds the right one, with
/// priority 6.
/// </summary>
internal sealed class DescendingComparer : BinaryOperatorBase
{
    protected override FieldResult CompareNodes(MeasureContext left, MeasureContext right)
    {
        return new BooleanValue(left.NumericValue() > right.NumericValue());
    }

    internal override int GetPriority()
    {
        return 6;
    }
}
