/// <summary>
/// Number-kind value that wraps a double, shows it through a table format string filled with
/// NumberFormatter3 output, and reports the double itself as its magnitude.
/// </summary>
internal sealed class DoubleLiteral : ValueKind3 {
    private readonly double value;
    internal DoubleLiteral(double number) : base(ElementKind.Number, number) {
        value = number;
    }
    internal override void AppendDisplay(System.Text.StringBuilder builder) {
        builder.AppendFormat(StringTable2.Lookup(-2076440617), NumberFormatter3.Format(value));
    }
    protected override bool IsEqualTo(ValueKind3 other) {
        // Only another DoubleLiteral can be equal; any other ValueKind3, even one holding the same
        // number, is not.
        if (!(other is DoubleLiteral)) {
            return false;
        }
        DoubleLiteral literal = (DoubleLiteral)other;
        // Values within the 0.005 tolerance of MathUtil.AreClose count as equal, so this equality
        // is not transitive: a can equal b and b can equal c while a differs from c.
        return MathUtil.AreClose(value, literal.value, 0.005);
    }
    internal override double Magnitude() {
        return value;
    }
}
