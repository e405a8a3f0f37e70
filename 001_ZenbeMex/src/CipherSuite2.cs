/// <summary>
/// Offers six fixed named suites, each pairing a display name from StringTable with an
/// AlgorithmImpl. The size queries forward directly to that implementation.
/// </summary>
internal sealed class CipherSuite2 : CipherBase2, ICipherParameters2
{
    private readonly string name;
    private readonly AlgorithmImpl implementation;

    private CipherSuite2(string name, AlgorithmImpl implementation)
    {
        this.name = name;
        this.implementation = implementation;
    }

    /// <summary>
    /// The constructor is private, so these six instances are the only ones; each one wraps its own
    /// implementation object.
    /// </summary>
    public static readonly CipherSuite2 Default = new CipherSuite2(StringTable.cgza(1246115440), new DefaultAlgorithm());
    public static readonly CipherSuite2 Standard = new CipherSuite2(StringTable.cgza(1246115419), new DefaultPageMetrics());
    public static readonly CipherSuite2 Large = new CipherSuite2(StringTable.cgza(1246115406), new LargeAlgorithm());
    public static readonly CipherSuite2 Fast = new CipherSuite2(StringTable.cgza(1246115377), new DefaultLayoutStyle());
    public static readonly CipherSuite2 Secure = new CipherSuite2(StringTable.cgza(1246115355), new DefaultRecord());
    public static readonly CipherSuite2 Legacy = new CipherSuite2(StringTable.cgza(1246115337), new LegacyAlgorithm());

    public string GetDisplayName()
    {
        return this.name;
    }

    internal AlgorithmImpl GetImplementation()
    {
        return this.implementation;
    }

    internal int GetBlockSize()
    {
        return this.GetImplementation().GetBufferSize();
    }

    internal int GetIvSize()
    {
        return this.GetImplementation().GetIndexBytes();
    }

    public int GetKeyBits()
    {
        // Multiplying by 8 turns the implementation's GetPadding value into bits: 32 gives 256.
        return this.GetImplementation().GetPadding() * 8;
    }
}
