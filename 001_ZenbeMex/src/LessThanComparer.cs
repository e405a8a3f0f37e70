/// <summary>
/// Yields a Boolean field value that is true when the left operand's number is less than the
/// right's.
/// </summary>
internal sealed class LessThanComparer : ComparerBase2 {
    public LessThanComparer() {
    }

    protected override FieldValueBase CreateComparison(NumericFormat left, NumericFormat right) {
        return new BoolResult(left.GetNumber() < right.GetNumber());
    }

    internal override int Rank() {
        return 6;
    }
}
