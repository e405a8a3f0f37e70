/// <summary>
/// ReduceValue keeps the first argument. AccumulateAt adds amount to XCoords at index and sets the
/// matching ContourClosed slot to true.
/// </summary>
internal sealed class SampleAccumulator : CurveHandle {
    public SampleAccumulator() {
    }

    public override double ReduceValue(double value, double other) {
        return value;
    }

    public override void AccumulateAt(AccumulationBuffer buffer, int index, double amount) {
        buffer.XCoords[index] += amount;
        buffer.ContourClosed[index] = true;
    }
}
