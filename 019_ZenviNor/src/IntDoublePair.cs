/// <summary>
/// Holds a mutable count and weight; the constructor routes both through their setters, which store
/// values without checks.
/// </summary>
internal sealed class IntDoublePair : RenderDefaults {
    private int count;
    private double weight;
    public IntDoublePair(int count, double weight) {
        SetCount(count);
        SetWeight(weight);
    }
    public int Count() {
        return count;
    }
    public void SetCount(int value) {
        count = value;
    }
    public double Weight() {
        return weight;
    }
    public void SetWeight(double value) {
        weight = value;
    }
}
