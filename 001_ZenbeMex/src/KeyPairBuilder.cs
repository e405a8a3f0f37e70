/// <summary>
/// Builds a key pair from the style held by the data given to Initialize, which must run before
/// Create. Create sizes one array by the digest's key size and the other by its IV size. It passes
/// both arrays, with the stored random source, to VerifyMac, then wraps them with the same style as
/// PublicKey and PrivateKey in a KeyPair3.
/// </summary>
internal sealed class KeyPairBuilder : CipherProviderBase
{
    private StyleAccessor styleAccessor;
    private RandomSource random;

    public KeyPairBuilder()
    {
        // Empty constructor
    }

    private void Setup(BitmapData2 data)
    {
        this.styleAccessor = (StyleAccessor)(object)data;
        this.random = data.GetRandom();
    }

    private KeyPair3 Generate()
    {
        IDigest digest = this.styleAccessor.GetStyle().GetDigest();
        byte[] privateBytes = new byte[digest.GetKeySize()];
        byte[] publicBytes = new byte[digest.GetIvSize()];
        digest.VerifyMac(publicBytes, privateBytes, this.random);
        PublicKey publicKey = new PublicKey(this.styleAccessor.GetStyle(), publicBytes);
        PrivateKey privateKey = new PrivateKey(this.styleAccessor.GetStyle(), privateBytes);
        return new KeyPair3(publicKey, privateKey);
    }

    public void Initialize(BitmapData2 data)
    {
        this.Setup(data);
    }

    public KeyPair3 Create()
    {
        return this.Generate();
    }
}
