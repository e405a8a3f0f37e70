/// <summary>
/// Holds a codec profile, a 16-byte salt, an iteration count and a nonce. Read consumes them in
/// that order, taking the count as a big-endian 32-bit integer and the nonce length from the
/// profile's BitWidth(). Equality and hashing compare the contents of the arrays. Both
/// CreateKeyBlock overloads write salt, iterations, the facy constant and a raw payload into an
/// output created for the profile.
/// </summary>
internal sealed class CipherHeader
{
    private readonly CodecProfile algorithm;
    private readonly byte[] salt;
    private readonly int iterations;
    private readonly byte[] nonce;

    public CipherHeader(CodecProfile algorithm, byte[] salt, int iterations, byte[] nonce)
    {
        this.algorithm = algorithm;
        this.salt = salt;
        this.iterations = iterations;
        this.nonce = nonce;
    }

    internal static CipherHeader Read(System.IO.BinaryReader reader)
    {
        CodecProfile algorithm = CodecProfile.Read(reader);
        byte[] salt = EndianReader.ReadExactBytes(reader, 16);
        int iterations = EndianReader.ReadInt32Be(reader);
        byte[] nonce = EndianReader.ReadExactBytes(reader, algorithm.BitWidth());
        return new CipherHeader(algorithm, salt, iterations, nonce);
    }

    public byte[] GetSalt()
    {
        // GetSalt and GetNonce pass the arrays through ByteArrayHelper.achy, whereas Salt() and
        // Nonce() return the fields themselves.
        return ByteArrayHelper.achy(salt);
    }

    public byte[] GetNonce()
    {
        return ByteArrayHelper.achy(nonce);
    }

    public CodecProfile GetAlgorithm()
    {
        return algorithm;
    }

    public int GetIterations()
    {
        return iterations;
    }

    public override bool Equals(object other)
    {
        if (this == other)
            return true;
        CipherHeader header = other as CipherHeader;
        return header != null && iterations == header.iterations && object.Equals(algorithm, header.algorithm) && ByteArrayHelper.achx(salt, header.salt) && ByteArrayHelper.achx(nonce, header.nonce);
    }

    public override int GetHashCode()
    {
        int hash = iterations;
        // Folds each part in with a multiply-by-31 step, starting from the iteration count.
        hash = 31 * hash + LazyHelper.HashOrZero(algorithm);
        hash = 31 * hash + ByteArrayHelper.achx(salt);
        hash = 31 * hash + ByteArrayHelper.achx(nonce);
        return hash;
    }

    public byte[] ToBytes()
    {
        // Writes the profile's Id() where Read calls CodecProfile.Read, followed by salt,
        // iterations and nonce in Read's order.
        return BinaryBuilder.Create().WriteInt(algorithm.Id()).Write(salt).WriteInt(iterations).Write(nonce).ToArray();
    }

    internal KeyBlock2 CreateKeyBlock(Packet packet)
    {
        // The two overloads are identical except for where the final payload comes from and what
        // KeyBlock2 receives.
        IByteStream output = ScopeFactory.CreateOutput(algorithm);
        ScopeFactory.WriteBytes(salt, output);
        ScopeFactory.WriteInt32(iterations, output);
        ScopeFactory.WriteInt16((short)EncryptionEngine.facy, output);
        ScopeFactory.WriteBytes(packet.RawPayload(), output);
        return new KeyBlock2(this, packet, output);
    }

    internal KeyBlock2 CreateKeyBlock(EncryptedKeyInfo keyInfo)
    {
        IByteStream output = ScopeFactory.CreateOutput(algorithm);
        ScopeFactory.WriteBytes(salt, output);
        ScopeFactory.WriteInt32(iterations, output);
        ScopeFactory.WriteInt16((short)EncryptionEngine.facy, output);
        ScopeFactory.WriteBytes(keyInfo.PublicKeyInfo().RawPayload(), output);
        return new KeyBlock2(this, keyInfo, output);
    }

    public byte[] Salt()
    {
        return salt;
    }

    public byte[] Nonce()
    {
        return nonce;
    }
}
