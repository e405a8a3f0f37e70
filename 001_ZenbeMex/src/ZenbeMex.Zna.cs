/// <summary>
/// Subclass of Xna, built with 9244, that caps a measured value and returns new Zna copies filled
/// through ynaWeByb.
/// </summary>
internal sealed class Zna : Xna {

    internal Zna() : base(9244) { }

    [System.Runtime.CompilerServices.SpecialName]
    internal override int ynaWeBab() {
        // Measures zero when PjaWeBk returns null.
        int measured = PjaWeBk() != null ? PjaWeBk().PjaWeBJ() : 0;
        int limit = vg.T(143.5);
        return System.Math.Min(measured, limit);
    }


    internal override yna ynaWeBAa() {
        yna copy = new Zna();
        ynaWeByb(copy);
        return copy;
    }
}
