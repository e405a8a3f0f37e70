/// <summary>
/// Collects bytes in a stream and then either produces or checks a two-number signature for them
/// with the engine. Write must come first: it sets the mode, checks that the key's dozt() matches
/// it, flushes the stream and initialises the engine. ToArray works only when signing and
/// TryWriteBytes only when verifying. Both read the stream up to its position, and the encoder
/// joins or splits the numbers against the engine's Modulus().
/// </summary>
internal sealed class CryptoTransform : IStreamBuffer
{
    private readonly IRecordAccess engine;
    private readonly IByteStream stream;
    private readonly IByteEncoder encoder;
    private bool forSigning;

    public CryptoTransform(IRecordAccess engine, IByteStream stream)
        : this(engine, stream, PointCodec.Instance)
    {
    }

    public CryptoTransform(IRecordAccess engine, IByteStream stream, IByteEncoder encoder)
    {
        this.engine = engine;
        this.stream = stream;
        this.encoder = encoder;
    }

    public void Write(bool forSigning, ICipherParameters parameters)
    {
        this.forSigning = forSigning;
        CipherParameters2 wrapped = parameters as CipherParameters2;
        CipherBase4 key;
        if (wrapped != null)
            key = (CipherBase4)wrapped.copo();
        else
            key = (CipherBase4)parameters;
        // Signing needs a key whose dozt() is true and verifying needs one whose dozt() is false;
        // a mismatch throws before the stream is flushed.
        if (forSigning && !key.dozt())
            throw new CryptoException2(StringTable2.Lookup(-2077783897));
        if (!forSigning && key.dozt())
            throw new CryptoException2(StringTable2.Lookup(-2077783813));
        Flush();
        engine.Initialize(forSigning, parameters);
    }

    public void WriteByte(byte value)
    {
        stream.WriteByte(value);
    }

    public void WriteBytes(byte[] buffer, int offset, int length)
    {
        stream.WriteChunk(buffer, offset, length);
    }

    public int GetLength()
    {
        return encoder.ByteCount(CreateKey());
    }

    public byte[] ToArray()
    {
        if (!forSigning)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077783277));
        byte[] data = new byte[stream.GetPosition()];
        stream.ReadInto(data, 0);
        BigNumber[] pair = engine.GenerateBlindingPair(data);
        try {
            return encoder.Join(CreateKey(), pair[0], pair[1]);
        }
        catch (System.Exception) {
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077783213));
        }
    }

    public bool TryWriteBytes(byte[] signature)
    {
        if (forSigning)
            throw new System.InvalidOperationException(StringTable2.Lookup(-2077783182));
        byte[] data = new byte[stream.GetPosition()];
        stream.ReadInto(data, 0);
        try {
            BigNumber[] pair = encoder.SplitFrom(CreateKey(), signature);
            return engine.VerifyBlindingPair(data, pair[0], pair[1]);
        }
        catch (System.Exception) {
            return false;
        }
    }

    public void Flush()
    {
        stream.Flush();
    }

    protected BigNumber CreateKey()
    {
        return engine.Modulus();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string ReadString()
    {
        return stream.GetText() + StringTable2.Lookup(-2077968427) + engine.KeyName();
    }
}
