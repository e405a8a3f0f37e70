/// <summary>
/// Holds one settable double array; the getter returns that same array.
/// </summary>
internal sealed class ValueArray {
    private double[] values;

    public double[] GetValues() {
        return values;
    }

    public void SetValues(double[] value) {
        values = value;
    }
}
