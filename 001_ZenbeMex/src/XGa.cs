/// <summary>
/// NGa subclass that passes only a fixed string to its base.
/// </summary>
internal sealed class XGa : NGa
{
    internal XGa() : base(iEb.i(-612477796))
    {
    }
}
