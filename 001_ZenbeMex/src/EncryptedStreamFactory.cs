/// <summary>
/// Creates random key material for an encrypted stream.
/// </summary>
internal sealed class EncryptedStreamFactory : CipherProviderBase
{
    private RandomSource mRandom;
    private AlgorithmSpec mAlgorithm;

    public EncryptedStreamFactory()
    {
    }

    /// <summary>
    /// Must run before CreateReader, which relies on both fields set here.
    /// </summary>
    public void Initialize(BitmapData2 data)
    {
        mRandom = data.GetRandomSource();
        mAlgorithm = ((IAlgorithmSpecSource)data).GetAlgorithmSpec();
    }

    public KeyPair3 CreateReader()
    {
        CryptoContext context = mAlgorithm.GetProvider().CreateContext();

        // Both key halves and the salt are each KeySize random bytes long, drawn from the source
        // captured by Initialize.
        byte[] firstHalf = GetRandomBytes(context.KeySize);
        byte[] secondHalf = GetRandomBytes(context.KeySize);
        byte[] salt = GetRandomBytes(context.KeySize);

        PrimaryKeyHalves halves = new PrimaryKeyHalves(firstHalf, secondHalf);
        // The salt goes onto the context before the Verifier is built from that same context, the
        // first half and the salt.
        context.SetSalt(salt);

        KeyMaterial keyMaterial = new KeyMaterial(salt, new Verifier(context, halves.First, salt).Value);

        return new KeyPair3(new TaggedPayload(mAlgorithm, keyMaterial), new SigningDataProvider(mAlgorithm, halves, keyMaterial));
    }

    private byte[] GetRandomBytes(int count)
    {
        return RandomSource.NextBytes(mRandom, count);
    }
}
