/// <summary>
/// Returns the value from AUZiFg(), or 0 when AUZiFg() is null, capped at Pu.C(143.5); its copy
/// method builds a new mUi and hands it to aUQiFAK.
/// </summary>
internal sealed class mUi : BUi {
    internal mUi() : base(9244) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int aUQiFcK() {
        // AUZiFg() is called twice here, once for the null check and once to read the value.
        int childValue = AUZiFg() != null ? AUZiFg().AUZiFz() : 0;
        int limit = Pu.C(143.5);
        return System.Math.Min(childValue, limit);
    }
    internal override aUQ aUQiFL3() {
        aUQ copy = new mUi();
        aUQiFAK(copy);
        return copy;
    }
}
