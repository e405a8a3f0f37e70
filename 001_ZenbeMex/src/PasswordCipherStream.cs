/*
 * Collects message bytes and signs or verifies them with an engine bound to one digest. Write must
 * come first: it unwraps an optional prefix and random source, keeps either the private or the
 * public key, creates the engine from the key's domain and calls Flush. Flush clears the buffer,
 * feeds the key bytes to the engine, and starts the buffer with 0, the prefix length and the
 * prefix. Message bytes follow through WriteByte and WriteBytes. ToArray signs and TryWriteBytes
 * verifies, and both call Flush again so the next message starts fresh.
 */
using System;

internal sealed class PasswordCipherStream : IStreamBuffer
{
    private readonly CacheEntryData digest;
    private readonly bool deterministic;
    private byte[] prefix;
    private EncodedTableSet privateKey;
    private BoxRecord publicKey;
    private BitmapLayout engine;
    private readonly ByteBuffer4 buffer = BitmapLayout.CreateBuffer();

    public PasswordCipherStream(CacheEntryData digest, bool deterministic)
    {
        if (digest == null)
        {
            throw new ArgumentNullException(StringTable2.Lookup(-2077785392));
        }
        if (digest.GetParent() != null)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077785395), StringTable2.Lookup(-2077785375));
        }
        this.digest = digest;
        this.deterministic = deterministic;
    }

    public string ReadString()
    {
        return digest.GetAlgorithmName();
    }

    public void Write(bool forSigning, ICipherParameters parameters)
    {
        byte[] id = null;
        KeyPrefix withPrefix = parameters as KeyPrefix;
        if (withPrefix != null)
        {
            // The limit matches the single byte Flush uses to store the prefix length.
            if (withPrefix.GetLength() > 255)
            {
                throw new ArgumentOutOfRangeException(StringTable2.Lookup(-2077785677), StringTable2.Lookup(-2076846060));
            }
            id = withPrefix.GetPrefix();
            parameters = withPrefix.GetParameters();
        }
        prefix = id ?? Array.Empty<byte>();
        if (forSigning)
        {
            RandomSource3 random = null;
            CipherParameters2 withRandom = parameters as CipherParameters2;
            if (withRandom != null)
            {
                random = withRandom.GetRandom();
                parameters = withRandom.GetParameters();
            }
            privateKey = (EncodedTableSet)parameters;
            publicKey = null;
            // Deterministic mode gives the engine no random source. Otherwise
            // KeyFactory.CreateRandom builds one from the supplied random, which may be null.
            RandomSource3 source = deterministic ? null : KeyFactory.CreateRandom(random);
            engine = CreateEngine(privateKey.Owner(), source);
        }
        else
        {
            privateKey = null;
            publicKey = (BoxRecord)parameters;
            engine = CreateEngine(publicKey.Owner(), null);
        }
        Flush();
    }

    public void WriteByte(byte value)
    {
        buffer.Append(value);
    }

    public void WriteBytes(byte[] data, int offset, int count)
    {
        buffer.Append(data, offset, count);
    }

    public int GetLength()
    {
        return engine.GetOutputLength();
    }

    public byte[] ToArray()
    {
        // Signing needs the private key from Write(true, …); after Write(false, …) this throws.
        if (privateKey == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077785692));
        }
        byte[] result = new byte[engine.GetOutputLength()];
        // The buffer already holds the 0, length and prefix bytes from Flush, followed by the
        // message.
        engine.Sign(buffer, result, result.Length, privateKey.primaryTable, privateKey.secondaryTable, privateKey.auxTable, privateKey.extraTable, privateKey.fallbackTable, false);
        Flush();
        return result;
    }

    public bool TryWriteBytes(byte[] signature)
    {
        if (publicKey == null)
        {
            throw new InvalidOperationException(StringTable2.Lookup(-2077785632));
        }
        bool valid = engine.Verify(buffer, signature, signature.Length, publicKey.XCoordinate, publicKey.YCoordinate);
        Flush();
        return valid;
    }

    public void Flush()
    {
        buffer.Clear();
        // Before any Write, both keys are null and this dereference fails, so Write must run
        // first.
        byte[] key = privateKey != null ? privateKey.tertiaryTable : publicKey.GetPublicBytes();
        engine.Update(buffer, key);
        buffer.Append((byte)0);
        buffer.Append((byte)prefix.Length);
        buffer.Append(prefix, 0, prefix.Length);
    }

    private BitmapLayout CreateEngine(CacheEntryData keyDigest, RandomSource3 random)
    {
        EngineFactory factory = keyDigest.GetDomain();
        // The key's domain must be the same instance as the digest's; an equal but separate domain
        // is rejected.
        if (!ReferenceEquals(keyDigest.GetDomain(), digest.GetDomain()))
        {
            throw new ArgumentException(StringTable2.Lookup(-2077769452), StringTable2.Lookup(-2077784802));
        }
        return factory.Create(random);
    }
}
