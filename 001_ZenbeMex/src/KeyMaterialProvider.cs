/// <summary>
/// Produces key pairs from parameters supplied through Bind, which must be called first. Bind casts
/// its source to KeyGenParameters, so any other BitmapData2 throws InvalidCastException, and it
/// keeps the source's random source and the domain's key size. CreateKeyPair sizes a public and a
/// private byte array from the domain's layout and lets the layout fill both using that random
/// source. It then wraps the public bytes in a PayloadBlob and the private bytes in a
/// CopiedByteBuffer, each tied to the same domain.
/// </summary>
internal sealed class KeyMaterialProvider : CipherProviderBase
{
    private KeyGenParameters parameters;

    private int keySize;

    private RandomSource random;

    public KeyMaterialProvider()
    {
    }

    private void Initialize(BitmapData2 source)
    {
        parameters = (KeyGenParameters) source;
        random = source.GetRandom();
        keySize = parameters.GetDomain().GetKeySize();
    }

    private KeyPair3 GenerateKeyPair()
    {
        BitLayoutSource layout = parameters.GetDomain().GetLayout();
        byte[] privateKey = new byte[layout.GetPrivateKeyLength()];
        byte[] publicKey = new byte[layout.GetPublicKeyLength()];
        layout.GenerateKeyPair(publicKey, privateKey, random);
        PayloadBlob publicPart = new PayloadBlob(parameters.GetDomain(), publicKey);
        CopiedByteBuffer privatePart = new CopiedByteBuffer(parameters.GetDomain(), privateKey);
        return new KeyPair3(publicPart, privatePart);
    }

    public void Bind(BitmapData2 source)
    {
        Initialize(source);
    }

    public KeyPair3 CreateKeyPair()
    {
        return GenerateKeyPair();
    }
}
