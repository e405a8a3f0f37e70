/// <summary>
/// Binary operator node that compares the numeric values of both operands with &gt;= and yields a
/// BooleanValue, at precedence 6.
/// </summary>
internal sealed class GreaterOrEqualNode : BinaryOperatorBase {
    public GreaterOrEqualNode() {
    }
    protected override FieldResult Evaluate(MeasureContext left, MeasureContext right) {
        return new BooleanValue((left.NumericValue() >= right.NumericValue()));
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int Precedence() {
        return 6;
    }
}
