/// <summary>
/// Derives key material for a channel from a salt. SetValue must run first: it requires a
/// BufferedChannel item and takes the random source and channel sizes from it. GetValue draws a
/// fresh 48-byte random salt, while CreateFromBytes uses a supplied one. Both let the channel's key
/// derivation fill a verifier buffer and a key buffer, then wrap these as a KeyContext and an
/// EmbeddedPayload.
/// </summary>
internal sealed class KeyGenerator2 : IValueHolder4
{
    private int keySizeBits;
    private int saltSize;
    private int blockSize;
    private int hashSize;
    private int iterationCount;
    private int verifierSize;
    private int keySizeBytes;
    private BufferedChannel channel;
    private RandomSource3 random;

    public KeyGenerator2()
    {
    }

    public QueryPair GetValue()
    {
        byte[] salt = new byte[48];
        random.NextBytes(salt);
        return BuildPair(salt);
    }

    public QueryPair CreateFromBytes(byte[] salt)
    {
        return BuildPair(salt);
    }

    public void SetValue(CountedItem item)
    {
        channel = (BufferedChannel)item;
        random = item.GetSource();
        keySizeBits = channel.GetChannel().GetKeySizeBits();
        saltSize = channel.GetChannel().GetSaltSize();
        blockSize = channel.GetChannel().GetBlockSize();
        hashSize = channel.GetChannel().GetHashSize();
        iterationCount = channel.GetChannel().GetIterationCount();
        verifierSize = channel.GetChannel().GetVerifierSize();
        // Rounds bits up to whole bytes: 128 bits gives 16 and 129 gives 17.
        keySizeBytes = (keySizeBits + 7) / 8;
    }

    private QueryPair BuildPair(byte[] salt)
    {
        KeyDerivation2 derivation = channel.GetChannel().GetKeyDerivation();
        byte[] verifierBuffer = new byte[40 + keySizeBytes];
        byte[] keyBuffer = new byte[80 + saltSize + keySizeBytes];
        derivation.Derive(verifierBuffer, keyBuffer, salt);
        KeyContext context = new KeyContext(channel.GetChannel(), verifierBuffer);
        EmbeddedPayload payload = new EmbeddedPayload(channel.GetChannel(), keyBuffer);
        return new QueryPair(context, payload);
    }
}
