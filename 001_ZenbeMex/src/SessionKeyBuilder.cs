/// <summary>
/// Generates key pairs from a protocol context. Insert stores the context, its random source and
/// the byte lengths taken from its settings. Create reads that state, so it must come after Insert:
/// the engine fills fresh buffers, which are split into a public part and a private part.
/// </summary>
internal sealed class SessionKeyBuilder : IEditableList
{
    private RandomSource random;
    private int keyBits;
    private int seedBits;
    private int seedLength;
    private int keyLength;
    private ProtocolContext context;

    public SessionKeyBuilder()
    {
    }

    public void Insert(KeyContext keyContext)
    {
        // Throws InvalidCastException when the context is not a ProtocolContext.
        context = (ProtocolContext)keyContext;
        random = keyContext.GetRandom();
        keyBits = context.GetSettings().GetKeyBits();
        seedBits = context.GetSettings().GetSeedBits();
        // The seed length rounds down to whole bytes (255 bits gives 31), while the key length
        // rounds up (257 bits gives 33).
        seedLength = seedBits / 8;
        keyLength = (keyBits + 7) / 8;
    }

    public KeyPair Create()
    {
        ProtocolSettings settings = context.GetSettings();
        KemEngine engine = settings.GetEngine();
        byte[] array = new byte[keyLength];
        byte[] array2 = new byte[keyLength];
        byte[] array3 = new byte[keyLength];
        byte[] array4 = new byte[seedLength];
        // The fourth buffer argument goes to the public key; the first two buffers and the seed
        // form the private data.
        engine.GenerateKeyPair(array, array2, array4, array3, random);
        PublicKey publicKey = new PublicKey(settings, array3);
        DataNode privateData = new DataNode(settings, array, array2, array4);
        return new KeyPair(publicKey, privateData);
    }
}
