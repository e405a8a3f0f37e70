using System;

/// <summary>
/// Builds keys and verifiers for document encryption from a cipher context and an algorithm chosen
/// by index.
/// </summary>
internal sealed class EncryptionFactory : IBoxSource
{
    private readonly ByteSource3 cipher;
    private readonly SeriesIndexFlag settings;
    private readonly ModeDescriptor algorithm;
    private readonly bool isStrongKey;

    public EncryptionFactory(ByteSource3 encryptionContext, SeriesIndexFlag encryption)
    {
        cipher = encryptionContext;
        settings = encryption;
        algorithm = MapAlgorithm(encryption);
        isStrongKey = encryption.GetIsEnabled();
    }

    /// <summary>
    /// Only indices 512, 513 and 514 are accepted; any other index throws ArgumentException.
    /// </summary>
    public static ModeDescriptor MapAlgorithm(SeriesIndexFlag encryption)
    {
        switch (encryption.GetIndex())
        {
            case 512:
                return ModeDescriptor.Primary;
            case 513:
                return ModeDescriptor.empk;
            case 514:
                return ModeDescriptor.empl;
            default:
                throw new ArgumentException(StringTable2.Lookup(-2077821977), StringTable2.Lookup(-2077822408));
        }
    }

    public IByteHolder CreateStream()
    {
        return new StreamResultAdapter(this);
    }

    public tnw EncryptWithKey(KeyHandle keyHandle, byte[] containerKey)
    {
        IBufferStream stream = PresetRegistry.GetEntryByKey(algorithm.GetKey());
        stream.Attach((ICipherParameters)keyHandle);
        // Derives the key from the whole containerKey through the algorithm stream attached to
        // keyHandle.
        byte[] key = PresetRegistry.ExtractBytes(stream, containerKey, 0, containerKey.Length);
        return cipher.eity(key);
    }

    public BlockHandle CreateKey(byte[] keyData)
    {
        return BlockHandle.amor(algorithm, keyData);
    }

    public byte[] ExportKey(BlockHandle key, out IByteReader encryptedKey)
    {
        IStreamChunk reader = PresetRegistry.GetReaderByKey(algorithm.GetKey());
        reader.Attach(new CipherParameters2((ICipherParameters)key, cipher.aifn()));
        // Item1 is returned to the caller; Item2 is wrapped by the cipher context into
        // encryptedKey.
        Tuple<byte[], byte[]> tuple = PresetRegistry.SplitBuffers(reader);
        encryptedKey = cipher.eity(tuple.Item2);
        return tuple.Item1;
    }

    public byte[] GetKeyBytes(BlockHandle key)
    {
        return key.amor();
    }

    public QueryPair CreateVerifier()
    {
        cii verifier = new cii();
        verifier.zkt((CountedItem)new StyleReference2(cipher.aifn(), algorithm));
        return verifier.zkt();
    }

    public bool GetIsStrongKey()
    {
        return isStrongKey;
    }
}
