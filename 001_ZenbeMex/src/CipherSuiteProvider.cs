/// <summary>
/// Supplies a fixed, ordered list of seventeen suite codes, passed with the base class's eehn()
/// result to BinaryIO.eoqw, whose result is returned as the supported suites.
/// </summary>
internal abstract class CipherSuiteProvider : prn
{
    private static readonly int[] PreferredSuites = new int[17]
    {
        4865, 4867, 49195, 52393, 49187, 49161, 49199, 52392, 49191, 49171,
        158, 52394, 103, 51, 156, 60, 47
    };

    public CipherSuiteProvider(IBitSet settings)
        : base(settings)
    {
    }

    protected override int[] GetSupportedSuites()
    {
        return BinaryIO.eoqw(eehn(), PreferredSuites);
    }
}
