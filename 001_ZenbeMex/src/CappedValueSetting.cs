/// <summary>
/// Setting with id 9244 whose value is CfaMik().CfaMiK(), or 0 when CfaMik() is null, capped at
/// vg.Q(143.5); ojaMiAa builds a fresh instance and passes it to ojaMiyb.
/// </summary>
internal sealed class CappedValueSetting : Nja {
    internal CappedValueSetting() : base(9244) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int ojaMiab() {
        int linkedValue = CfaMik() != null ? CfaMik().CfaMiK() : 0;
        int limit = vg.Q(143.5);
        // Min lets values at or below the limit, including zero and negatives, pass through
        // unchanged.
        return System.Math.Min(linkedValue, limit);
    }
    internal override oja ojaMiAa() {
        oja copy = new CappedValueSetting();
        ojaMiyb(copy);
        return copy;
    }
}
