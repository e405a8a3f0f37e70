/// <summary>
/// Builds key pairs from the engine and random source stored by Insert, which must run before
/// Create; Create generates one key and IV and pairs an encryptor with a decrypting transform that
/// share them.
/// </summary>
internal sealed class EncryptionProvider : IEditableList
{
    private RandomSource random;
    private CipherEngine2 engine;

    public EncryptionProvider()
    {
    }

    public void Insert(KeyContext context)
    {
        random = context.GetRandomSource();
        engine = ((EngineHost)context).GetEngine();
    }

    public KeyPair Create()
    {
        byte[] key, iv, paramA, paramB, paramC, paramD, paramE, tag;
        engine.GetKeyGenerator().WithRandom(random).Generate(false, out key, out paramA, out paramB, out paramC, out paramD, out paramE, out iv, out tag);
        return new KeyPair(
            new Encryptor(engine, key, iv),
            new CipherTransform(engine, key, paramA, paramB, paramC, paramD, paramE, iv, tag, CipherTransform.TransformMode.Decrypt));
    }
}
