/// <summary>
/// Multiplies only channel 0 by GetFactor() and returns every other channel unchanged. WriteValue
/// emits the factor through FunctionBase.WriteScaled under a table string and the given name, and
/// CreateInstance yields a new ScaleFunction.
/// </summary>
internal sealed class ScaleFunction : FactorFunction {
    public ScaleFunction() {
    }

    public override ColorKind GetKind() {
        return ColorKind.Scale;
    }

    protected override FunctionBase CreateInstance() {
        return new ScaleFunction();
    }

    protected override double ApplyScale(double value, int channel) {
        if (channel != 0) {
            return value;
        }
        return value * GetFactor();
    }

    public override void WriteValue(string name, ElementVisitor visitor) {
        FunctionBase.WriteScaled(StringTable.Get(1247260158), name, GetFactor(), visitor);
    }
}
