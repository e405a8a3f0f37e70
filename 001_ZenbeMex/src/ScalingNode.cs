/// <summary>
/// Aggregate that multiplies double values into a running Measure, starting from Measure.ezsc, with
/// a MeasureContext of 0 as its default item.
/// </summary>
internal sealed class ScalingNode : AggregateFunction {
    public ScalingNode() {
    }
    protected override Measure AccumulateDouble(Measure current, double value) {
        // When ezsd is false, the value replaces the running Measure instead of being multiplied
        // into it.
        if (current.ezsd()) {
            return new Measure(current.ezse() * value);
        }
        return new Measure(value);
    }
    protected override Measure AccumulateInt(Measure current, int value) {
        // Int values never scale the result: current is kept when ezsd holds, and otherwise
        // becomes 0.
        if (current.ezsd()) {
            return current;
        }
        return new Measure(0d);
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override Measure CreateZero() {
        return Measure.ezsc;
    }
    [System.Runtime.CompilerServices.SpecialName]
    protected override FieldResult DefaultItem() {
        return new MeasureContext(0d);
    }
}
