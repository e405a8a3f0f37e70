/// <summary>
/// Reports DUZiFg's DUZiFz value capped at Ru.C(143.5), and makes new instances that pass through
/// dUiiFsK before being returned.
/// </summary>
internal sealed class rUi : sUi {
    internal rUi() : base(9244) {
    }
    [System.Runtime.CompilerServices.SpecialName]
    internal override int dUiiFvK() {
        // A null DUZiFg gives 0, so the result is then the smaller of 0 and the limit.
        int actual = DUZiFg() != null ? DUZiFg().DUZiFz() : 0;
        int limit = Ru.C(143.5);
        return System.Math.Min(actual, limit);
    }
    internal override dUi dUiiFL3() {
        dUi copy = new rUi();
        dUiiFsK(copy);
        return copy;
    }
}
