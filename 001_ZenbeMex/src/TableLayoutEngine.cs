/// <summary>
/// Gives HashAlgorithmBase a DsaSigner as its algorithm and 3 as its code, passing the settings and
/// point source straight to the base constructor.
/// </summary>
internal sealed class TableLayoutEngine : HashAlgorithmBase
{
    public TableLayoutEngine(CipherSettings settings, CurvePointSource pointSource) : base(settings, pointSource)
    {
    }

    protected override ITokenRegistry CreateAlgorithm()
    {
        return new DsaSigner();
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override short GetCode()
    {
        return 3;
    }
}
