/*
 * Encrypts a block of data and keeps a running digest of the same bytes. The constructor chooses
 * the digest from the block kind. Begin must run before any write, CreateSink or Finish, because
 * it stores the key and mode and creates the cipher buffer. Every written byte goes to both the
 * buffer and the digest, and in mode 1 line endings are rewritten to CR LF. Finish adds a header
 * of leading records and a length trailer, then packs the encrypted bytes and a checksum prefix
 * into an ArchiveResult.
 */
using System;
using System.IO;

internal sealed partial class DocumentEncoder
{
    /// <summary>
    /// Default for both record fields, and the value a null argument to the setters resets them to,
    /// so Finish works even if neither setter is called.
    /// </summary>
    private static readonly BinaryRecord5[] NoRecords = new BinaryRecord5[0];

    public DocumentEncoder(ArchiveFormat archiveFormat, BlockKind blockKind)
    {
        format = archiveFormat;
        kind = blockKind;
        digest = ChunkFactory.CreateDigest(blockKind);
    }

    public void Begin(int blockMode, ResourceKey resourceKey)
    {
        this.Begin(blockMode, resourceKey, null);
    }
    /// <summary>
    /// Replaces any earlier key, mode and buffer. For every format except BiffX8, the key scope is
    /// combined with the random source, which is null when the two-argument overload is used. A
    /// CryptoException2 raised while initializing the buffer becomes an ArchiveWriteException.
    /// </summary>
    public void Begin(int blockMode, ResourceKey resourceKey, RandomSource3 random)
    {
        key = resourceKey;
        mode = blockMode;
        CipherBase4 scope = resourceKey.GetScope();
        buffer = ChunkFactory.CreateBuffer(format, kind, scope);
        try
        {
            ICipherParameters parameters = scope;
            if (format != ArchiveFormat.BiffX8)
            {
                parameters = ByteDecoder.WithRandom(parameters, random);
            }
            buffer.Write(true, parameters);
        }
        catch (CryptoException2 ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077967466), ex);
        }
        // lastByte is cleared so that a line feed at the start of this block is not taken as the
        // second half of a CR LF from earlier data.
        digest.Flush();
        lastByte = 0;
    }

    public void WriteByte(byte value)
    {
        if (mode == 1)
        {
            this.WriteTextByte(value);
            return;
        }

        WriteRawByte(value);
    }

    /// <summary>
    /// Normalizes line endings. CR writes CR LF, and LF writes CR LF unless the previous byte was
    /// CR. Example: a,13,10,b stays a,13,10,b; a,10,b becomes a,13,10,b; a,13,b becomes a,13,10,b.
    /// </summary>
    private void WriteTextByte(byte value)
    {
        if (value == 13)
        {
            this.WriteNewLine();
        }
        else if (value == 10)
        {
            if (lastByte != 13)
            {
                this.WriteNewLine();
            }
        }
        else
        {
            WriteRawByte(value);
        }
        // Updated for every byte, not only line endings, so an LF is dropped only when it directly
        // follows a CR.
        lastByte = value;
    }

    private void WriteNewLine()
    {
        WriteRawByte(13);
        WriteRawByte(10);
    }

    private void WriteRawByte(byte value)
    {
        buffer.WriteByte(value);
        digest.WriteByte(value);
    }

    public void Write(byte[] data)
    {
        this.Write(data, 0, data.Length);
    }

    /// <summary>
    /// In mode 1 each byte goes through WriteTextByte. The loop ends when index equals offset +
    /// count, so a count of 0 writes nothing.
    /// </summary>
    public void Write(byte[] data, int offset, int count)
    {
        if (mode == 1)
        {
            for (int end = offset + count, index = offset; index != end; index++)
            {
                this.WriteTextByte(data[index]);
            }
            return;
        }
        buffer.WriteBytes(data, offset, count);
        digest.WriteChunk(data, offset, count);
    }

    /// <summary>
    /// Passing null resets the records to the shared empty array; the trailing setter works the
    /// same way.
    /// </summary>
    public void SetLeadingChunks(ShapeCollection2 chunks)
    {
        leadingRecords = (chunks == null) ? NoRecords : chunks.GetItems();
    }
    public void SetTrailingChunks(ShapeCollection2 chunks)
    {
        trailingRecords = (chunks == null) ? NoRecords : chunks.GetItems();
    }

    /// <summary>
    /// Begin must run first, because the key id comes from the key it stores.
    /// </summary>
    public EntryStream CreateSink(bool flag)
    {
        return new EntryStream(new StreamSink(mode, kind, format, key.GetKeyId(), flag));
    }

    public ArchiveResult Finish()
    {
        BinaryRecord5[] leading = leadingRecords;
        BinaryRecord5[] trailing = trailingRecords;

        // A DateRecord with the current UTC time is added only when no leading record has kind
        // GetDateTime. A LongValueField holding the key id is added to the trailing records only
        // when neither list has a record of kind CurrentPosition.
        if (!ContainsKind(leadingRecords, RecordKind2.GetDateTime))
        {
            leading = AppendRecord(leading, new DateRecord(false, DateTime.UtcNow));
        }
        if (!ContainsKind(leadingRecords, RecordKind2.CurrentPosition) && !ContainsKind(trailingRecords, RecordKind2.CurrentPosition))
        {
            trailing = AppendRecord(trailing, new LongValueField(false, key.GetKeyId()));
        }

        const int version = 4;

        byte[] header;
        try
        {
            var recordStream = new MemoryStream();
            for (int index = 0; index != leading.Length; index++)
            {
                leading[index].WriteTo(recordStream);
            }

            // The header is version 4, mode, format, kind, the record length as two big-endian
            // bytes, then the records. Example: 300 record bytes give the length bytes 1 and 44.
            byte[] records = recordStream.ToArray();
            var headerStream = new MemoryStream(records.Length + 6);
            headerStream.WriteByte(version);
            headerStream.WriteByte((byte)mode);
            headerStream.WriteByte((byte)format);
            headerStream.WriteByte((byte)kind);
            headerStream.WriteByte((byte)(records.Length >> 8));
            headerStream.WriteByte((byte)records.Length);
            headerStream.Write(records, 0, records.Length);
            header = headerStream.ToArray();
        }
        catch (IOException ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077969030), ex);
        }

        buffer.WriteBytes(header, 0, header.Length);
        digest.WriteChunk(header, 0, header.Length);
        // A six-byte trailer follows: the version, 255, then the header length as four big-endian
        // bytes. With 300 record bytes the header is 306 bytes long, which gives 0, 0, 1, 50. The
        // header and trailer both pass through the digest, so the checksum covers them.
        header = new byte[] { version, 255, (byte)(header.Length >> 24), (byte)(header.Length >> 16),
            (byte)(header.Length >> 8), (byte)header.Length };

        buffer.WriteBytes(header, 0, header.Length);
        digest.WriteChunk(header, 0, header.Length);

        byte[] encrypted = buffer.ToArray();

        byte[] checksum = Checksum.Compute(digest);
        byte[] checksumPrefix = new byte[] { checksum[0], checksum[1] };

        DerBitString[] keyParts;
        // The result keeps only the first two checksum bytes. For BiffX8, the encrypted output
        // must have one of two lengths. At PairLength, its two 32-byte halves become two positive
        // numbers. At FourthLimit, the array passed through Prepend with 64 becomes one number
        // paired with zero. Any other length throws InvalidOperationException.
        if (format == ArchiveFormat.BiffX8)
        {
            int length = encrypted.Length;
            if (length == SizeLimits.PairLength)
            {
                keyParts = new DerBitString[] { new DerBitString(new BigNumber(1, encrypted, 0, 32)), new DerBitString(new BigNumber(1, encrypted, 32, 32)) };
            }
            else if (length == CipherTables.FourthLimit)
            {
                keyParts = new DerBitString[] { new DerBitString(new BigNumber(1, ByteArrayHelper.Prepend(encrypted, 64))), new DerBitString(BigNumber.Zero) };
            }
            else
            {
                throw new InvalidOperationException();
            }
        }
        else if (format == ArchiveFormat.BiffX5 || format == ArchiveFormat.BiffX2)
        {
            keyParts = ChunkFactory.SplitKey(encrypted);
        }
        else
        {
            keyParts = ChunkFactory.WrapKey(encrypted);
        }

        return new ArchiveResult(new BlockHeader(mode, key.GetKeyId(), format, kind, leading, trailing, checksumPrefix, keyParts));
    }

    public ArchiveResult Finish(string text, Blob blob)
    {
        WriteBlob(blob);
        this.WriteTaggedBlock(180, TextConverter.StringToUtf8Bytes(text));
        return this.Finish();
    }

    public ArchiveResult Finish(ChunkList chunks, Blob blob)
    {
        WriteBlob(blob);
        try
        {
            var chunkStream = new MemoryStream();
            foreach (LengthPrefixedBlock chunk in chunks.GetChunks())
            {
                chunk.WriteTo(chunkStream);
            }
            this.WriteTaggedBlock(209, chunkStream.ToArray());
        }
        catch (IOException ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077969740), ex);
        }
        return this.Finish();
    }

    public ArchiveResult Finish(Blob first, Blob second)
    {
        WriteBlob(first);
        WriteBlob(second);
        return this.Finish();
    }

    public ArchiveResult Finish(Blob blob)
    {
        WriteBlob(blob);
        return this.Finish();
    }

    private static byte[] ReadBlob(Blob blob)
    {
        try
        {
            return blob.Content.ToArray();
        }
        catch (IOException ex)
        {
            throw new ArchiveWriteException(StringTable2.Lookup(-2077969145), ex);
        }
    }

    private static bool ContainsKind(BinaryRecord5[] records, RecordKind2 recordKind)
    {
        for (int index = 0; index != records.Length; index++)
        {
            if (records[index].GetKind() == recordKind)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A tagged block is one tag byte and a four-byte big-endian length, followed by the data. All
    /// of it goes through Write, so it also enters the digest.
    /// </summary>
    private void WriteTaggedBlock(int tag, byte[] data)
    {
        this.Write(new byte[] { (byte)tag, (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
        this.Write(data);
    }

    /// <summary>
    /// A blob is prefixed with 153 and a two-byte big-endian length, so a 5-byte blob gives 153, 0,
    /// 5. An IOException while reading the content becomes an ArchiveWriteException in ReadBlob.
    /// </summary>
    private void WriteBlob(Blob blob)
    {
        byte[] data = ReadBlob(blob);
        this.Write(new byte[] { 153, (byte)(data.Length >> 8), (byte)data.Length });
        this.Write(data);
    }

    private readonly ArchiveFormat format;
    private readonly BlockKind kind;
    private ResourceKey key;
    private IStreamBuffer buffer;
    private IByteStream digest;
    private int mode;
    private byte lastByte;
    private BinaryRecord5[] trailingRecords = NoRecords;
    private BinaryRecord5[] leadingRecords = NoRecords;
}
