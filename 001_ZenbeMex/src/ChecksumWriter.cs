/*
 * Feeds data bytes into two sinks at once: a signer built from the key in Start, and a digest
 * created once per block kind. Finish seals both with a timestamped trailer and packs the signer
 * output into a block header. Start must run before any Write or Finish, because it creates the
 * signer. In mode 1, line endings are rewritten to CR LF before they reach either sink.
 */
using System;

internal sealed class ChecksumWriter
{
    private readonly ArchiveFormat format;
    private readonly BlockKind kind;
    private ResourceKey key;
    private IStreamBuffer buffer;
    private IByteStream digest;
    /// <summary>
    /// Mode 1 turns on line-ending canonicalization during writes. The same value becomes the first
    /// trailer byte and is stored in the header.
    /// </summary>
    private int mode;

    /// <summary>
    /// Holds the last byte seen in mode 1, so an LF that directly follows a CR can be dropped.
    /// Start resets it to 0, so a new run never treats its first LF as the tail of an earlier CR.
    /// </summary>
    private byte previousByte;

    public ChecksumWriter(ArchiveFormat format, BlockKind kind)
    {
        if (format == ArchiveFormat.EdDsa)
        {
            throw new ArgumentException(StringTable2.Lookup(-2077968665), StringTable2.Lookup(-2077972162));
        }

        this.format = format;
        this.kind = kind;
        // The digest lives across Start calls. Start calls Flush on it rather than replacing it.
        digest = ChunkFactory.CreateDigest(kind);
    }

    public void Start(int mode, ResourceKey key)
    {
        Start(mode, key, (RandomSource3)null);
    }

    public void Start(int mode, ResourceKey key, RandomSource3 random)
    {
        this.key = key;
        this.mode = mode;
        CipherBase4 cipher = key.GetScope();
        // The signer is rebuilt on every Start from the key's scope, so restarting with another
        // key swaps it out.
        buffer = ChunkFactory.CreateSigner(format, kind, cipher);
        try
        {
            ICipherParameters parameters = cipher;
            // The two-argument Start overload passes null as random here.
            parameters = ByteDecoder.WithRandom(parameters, random);
            buffer.Write(true, parameters);
        }
        catch (CryptoException2 ex)
        {
            // Signer initialization failures surface as ArchiveWriteException wrapping the crypto
            // error.
            throw new ArchiveWriteException(StringTable2.Lookup(-2077967466), (Exception)ex);
        }

        digest.Flush();
        previousByte = 0;
    }

    public void Write(byte value)
    {
        if (mode == 1)
        {
            WriteCanonical(value);
            return;
        }

        Append(value);
    }

    /// <summary>
    /// Example: input a, CR, LF, b emits a, CR, LF, b. Input a, LF, b also emits a, CR, LF, b. A
    /// lone CR becomes CR LF as well.
    /// </summary>
    private void WriteCanonical(byte value)
    {
        if (value == 13)
        {
            WriteNewLine();
        }
        else if (value == 10)
        {
            // An LF right after a CR is dropped because the CR already produced the full CR LF
            // pair.
            if (previousByte != 13)
            {
                WriteNewLine();
            }
        }
        else
        {
            Append(value);
        }

        previousByte = value;
    }
    private void WriteNewLine()
    {
        Append(13);
        Append(10);
    }

    private void Append(byte value)
    {
        buffer.WriteByte(value);
        digest.WriteByte(value);
    }

    public void Write(byte[] data)
    {
        Write(data, 0, data.Length);
    }

    public void Write(byte[] data, int offset, int count)
    {
        if (mode == 1)
        {
            // Canonical mode works byte by byte so previousByte carries across calls. A CR ending
            // one call still suppresses an LF starting the next.
            for (int end = offset + count, i = offset; i != end; i++)
            {
                WriteCanonical(data[i]);
            }

            return;
        }

        // Other modes pass the range unchanged to both sinks in one call each.
        buffer.WriteBytes(data, offset, count);
        digest.WriteChunk(data, offset, count);
    }

    public EntryStream OpenStream(bool nested)
    {
        return new EntryStream(new StreamSink(mode, kind, format, key.GetKeyId(), nested));
    }

    public ArchiveResult Finish()
    {
        // Time is truncated to whole seconds. The header gets it back multiplied by 1000, so
        // sub-second precision is lost.
        long seconds = UnixTime.NowUnixMilliseconds() / 1000L;
        // The five-byte trailer is the mode byte followed by the low 32 bits of seconds,
        // big-endian. For example, seconds 0x65A1B2C3 gives 65 A1 B2 C3 after the mode byte.
        byte[] trailer = new byte[] {  (byte)mode,  (byte)(seconds >> 24),  (byte)(seconds >> 16),  (byte)(seconds >> 8),  (byte)seconds  };
        buffer.WriteBytes(trailer, 0, trailer.Length);
        digest.WriteChunk(trailer, 0, trailer.Length);
        byte[] signature = buffer.ToArray();
        byte[] hash = Checksum.Compute(digest);
        // Only the first two bytes of the digest are kept for the header.
        byte[] prefix = new byte[] {  hash[0],  hash[1]  };
        // RSA sign and RSA general signatures are decoded as a single part. All other formats are
        // decoded into several parts.
        DerBitString[] values = format == ArchiveFormat.RsaSign || format == ArchiveFormat.RsaGeneral ? ChunkFactory.DecodeSinglePart(signature) : ChunkFactory.DecodeParts(signature);
        return new ArchiveResult(new BlockHeader(3, mode, key.GetKeyId(), format, kind, seconds * 1000L, prefix, values));
    }
}
