/*
 * Both overrides return the same YFP prefix joined to a value read from t().
 */
using ZenbeMex.Markup;

internal sealed class FUX : dUw
{
    public FUX(oUA field) : base(field) { }

    internal override string dUwiFv() => YFP.O(-746425102) + this.t().WUAiFb();
    internal override string dUwiFc() => YFP.O(-746425102) + this.t().B();
}
