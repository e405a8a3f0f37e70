/// <summary>
/// Scale adjuster in which only the value at index 0 is multiplied by GetFactor(); for example, 4
/// with factor 2.5 gives 10. Other indexes pass through unchanged, and logging reports the factor.
/// </summary>
internal sealed class UnitScale : BaseFormat {
    public UnitScale() {
    }
    public override BlendMode GetKind() {
        return BlendMode.Scale;
    }
    protected override AdjusterBase CreateClone() {
        return new UnitScale();
    }
    protected override double ScaleValue(double value, int index) {
        if (index != 0) {
            return value;
        }
        return value * GetFactor();
    }
    public override void LogValue(string name, IDocumentContext2 context) {
        AdjusterBase.LogAdjustment(StringTable2.Lookup(-2076800034), name, GetFactor(), context);
    }
}
