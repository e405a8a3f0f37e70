/// <summary>
/// Mutable pair of doubles compared by value, with one shared Empty instance whose two values are
/// both the most negative finite double.
/// </summary>
internal sealed class DoubleRange {
    private double firstValue;
    private double secondValue;
    public DoubleRange(double first, double second) {
        SetFirstValue(first);
        SetSecondValue(second);
    }
    /// <summary>
    /// Empty is one shared mutable instance, so changing its values through the setters changes
    /// them for every holder.
    /// </summary>
    public static DoubleRange Empty = new DoubleRange(-1.7976931348623157e+308, -1.7976931348623157e+308);
    public double GetFirstValue() {
        return firstValue;
    }
    public void SetFirstValue(double value) {
        firstValue = value;
    }
    public double GetSecondValue() {
        return secondValue;
    }
    public void SetSecondValue(double value) {
        secondValue = value;
    }
    public override bool Equals(object obj) {
        DoubleRange other = obj as DoubleRange;
        if (other == null) {
            return false;
        }
        if (ReferenceEquals(this, other)) {
            return true;
        }
        // Compares both values with ==, so a pair holding NaN equals only itself, through the
        // reference check above.
        return other.firstValue == firstValue && other.secondValue == secondValue;
    }
    public override int GetHashCode() {
        // Hashes the formatted text of both values, so pairs with equal values give equal hashes.
        return string.Format(StringTable.GetString(1522869986), firstValue, secondValue).GetHashCode();
    }
}
