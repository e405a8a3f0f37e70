/// <summary>
/// Adapts a KeyDerivation2 to IBlockDigest: Compute passes its three byte arrays straight to Derive
/// and returns the BigNumber2 it produces.
/// </summary>
internal sealed class CryptoAdapter : IBlockDigest
{
    private readonly KeyDerivation2 keyDerivation;
    internal CryptoAdapter(KeyDerivation2 keyDerivation)
    {
        this.keyDerivation = keyDerivation;
    }
    public BigNumber2 Compute(byte[] first, byte[] second, byte[] third)
    {
        return keyDerivation.Derive(first, second, third);
    }
}
