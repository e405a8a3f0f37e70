/// <summary>
/// Holds a zoom percentage as a decimal in which zero means 100. This means default(ZoomFactor) and
/// a value of 100 both count as default. Equality and hashing use the effective value, so zero and
/// 100 compare equal and give the same hash code. Property always reports CssProperty.Percent.
/// </summary>
internal struct ZoomFactor : ICssValue, System.IEquatable<ZoomFactor> {
    private ZoomFactor(decimal value) { this.value = value; }
    private readonly decimal value;
    private const decimal Zoom50 = 50m;
    private const decimal Zoom62Point5 = 62.5m;
    private const decimal Zoom75 = 75m;
    private const decimal Zoom87Point5 = 87.5m;
    private const decimal Zoom100 = 100m;
    private const decimal Zoom112Point5 = 112.5m;
    private const decimal Zoom125 = 125m;
    private const decimal Zoom150 = 150m;
    private const decimal Zoom200 = 200m;
    public CssProperty Property() { return CssProperty.Percent; }
    public bool IsDefault() { return value == decimal.Zero || value == new decimal(100); }
    public decimal GetEffectiveValue() { if (value == decimal.Zero) { return new decimal(100); } return value; }
    public bool Equals(ZoomFactor other) { return this.GetEffectiveValue() == other.GetEffectiveValue(); }
    public override bool Equals(object obj) { if (Validation.IsNull(obj)) { return false; } return obj is ZoomFactor && Equals((ZoomFactor)obj); }
    public override int GetHashCode() { return GetEffectiveValue().GetHashCode(); }
    public static bool operator ==(ZoomFactor left, ZoomFactor right) { return left.Equals(right); }
    public static bool operator !=(ZoomFactor left, ZoomFactor right) { return !left.Equals(right); }
}
