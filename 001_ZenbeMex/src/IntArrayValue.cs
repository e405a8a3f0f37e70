/// <summary>
/// Holds an int array as a list-level value: GetValue and SetValue expose it as an object,
/// GetValues and SetValues give typed access, and NumberStyle returns 3.
/// </summary>
internal sealed class IntArrayValue : ListLevelBase {
    public System.Int32[] Values;

    public IntArrayValue() {
    }

    public override int NumberStyle() {
        return 3;
    }

    public override object GetValue() {
        return Values;
    }

    public override void SetValue(object value) {
        // Throws InvalidCastException for non-null values that are not int[]; null is stored as
        // null.
        Values = (System.Int32[])(value);
    }

    public System.Int32[] GetValues() {
        return Values;
    }

    public void SetValues(System.Int32[] values) {
        Values = values;
    }
}
