/// <summary>
/// Passes a fixed name, true, and the MIa values j and k to MGa.
/// </summary>
internal sealed class sJa : MGa
{
    internal sJa() : base(iEb.i(-612903213), true, MIa.j, mMa.o(new MIa[] {MIa.j, MIa.k}))
    {
    }
}
