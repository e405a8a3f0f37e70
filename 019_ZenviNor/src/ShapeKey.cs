/// <summary>
/// Key made of three unsigned values. Equals needs the same runtime type and all three values
/// equal. GetHashCode folds the values with 397 in 64-bit math, then truncates: for 1, 2, 3 it
/// computes (397 ^ 2) * 397 ^ 3 = 158400.
/// </summary>
internal sealed class ShapeKey : PageSetup
{
    private uint primaryValue;
    private uint secondaryValue;
    private uint tertiaryValue;

    internal uint GetPrimaryValue() => this.primaryValue;

    internal void SetPrimaryValue(uint a) => this.primaryValue = a;

    internal uint GetSecondaryValue() => this.secondaryValue;

    internal void SetSecondaryValue(uint a) => this.secondaryValue = a;

    internal uint GetTertiaryValue() => this.tertiaryValue;

    internal void SetTertiaryValue(uint a) => this.tertiaryValue = a;

    protected bool MatchesKey(ShapeKey a) => this.primaryValue == a.primaryValue && this.secondaryValue == a.secondaryValue && this.tertiaryValue == a.tertiaryValue;

    public override bool Equals(object a) => a != null && ((object)this == a || a.GetType() == this.GetType() && this.MatchesKey((ShapeKey)a));

    public override int GetHashCode() => (int)(((long)this.primaryValue * 397L ^ (long)this.secondaryValue) * 397L ^ (long)this.tertiaryValue);
}
