/// <summary>
/// WHa subclass that passes only a fixed string to its base.
/// </summary>
internal sealed class XHa : WHa
{
    internal XHa() : base(iEb.i(-612478696))
    {
    }
}
