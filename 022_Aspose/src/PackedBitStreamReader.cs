using System;
using Aspose.PSD;

/// <summary>
/// Base class for streaming LZW decompression.
/// </summary>
internal class PackedBitStreamReader : LzwDecoder
{
    /// <summary>
    /// Reads codes least significant bit first from length-prefixed blocks of up to 255 bytes,
    /// stored after alignment leading bytes.
    /// </summary>
    private readonly int alignment;
    private readonly StreamContainer stream;
    private byte[] data;
    private int bitBuffer;
    private int bitCount;
    private int offset;
    private int blockEnd;
    private long streamPosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="PackedBitStreamReader"/> class.
    /// </summary>
    /// <param name="streamContatainer">The stream contatainer.</param>
    /// <param name="initialCodeSize">Initial length of the code.</param>
    public PackedBitStreamReader(StreamContainer streamContatainer, int initialCodeSize)
        : this(streamContatainer, initialCodeSize, default(BitStream), 1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PackedBitStreamReader"/> class.
    /// </summary>
    /// <param name="streamContatainer">The stream contatainer.</param>
    /// <param name="initialCodeSize">Initial length of the code.</param>
    /// <param name="behavior">The behavior.</param>
    /// <param name="byteAlign">The byte alignment.</param>
    protected PackedBitStreamReader(StreamContainer streamContatainer, int initialCodeSize, BitStream behavior, int byteAlign)
        : base(initialCodeSize, behavior)
    {
        if (streamContatainer == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109576912));
        }

        // The starting position is saved so reads can resume there even if others move the shared
        // stream.
        lock (streamContatainer.SyncRoot)
        {
            this.stream = streamContatainer;
            this.streamPosition = this.stream.Position;
        }

        this.alignment = byteAlign;

        data = new byte[255 + this.alignment];
        // With blockEnd equal to offset, the first ReadSymbol fetches a block.
        this.blockEnd = this.alignment;
        this.offset = this.alignment;
    }

    /// <summary>
    /// Gets byte buffer.
    /// </summary>
    protected byte[] GetBuffer()
    {
        return this.data;
    }

    /// <summary>
    /// Sets byte buffer.
    /// </summary>
    protected void SetBuffer(byte[] value)
    {
        this.data = value;
    }

    /// <summary>
    /// Gets data source.
    /// </summary>
    protected StreamContainer GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Reads the next code from the data source.
    /// </summary>
    /// <returns></returns>
    protected override TaggedValue ReadSymbol()
    {
        TaggedValue result = default(TaggedValue);
        result.IsValid = true;

        // The end code is returned when a zero-length block ends the data.
        int code = this.GetEndCode();
        while (this.bitCount < this.GetCurrentCodeSize())
        {
            if (this.offset < this.blockEnd)
            {
                int nextByte = this.data[this.offset++];
                // New bytes go above the bits already held: with 3 bits held, the byte is shifted
                // left by 3.
                this.bitBuffer = nextByte << this.bitCount | this.bitBuffer;
                this.bitCount += 8;
            }
            else
            {
                TaggedValue block = ReadNextBlock();
                if (!block.IsValid)
                {
                    return block;
                }
                this.blockEnd = block.Id;
                // A zero-length block ends the data before a full code is gathered.
                if (this.blockEnd <= 0)
                {
                    break;
                }
                // The block data sits after the alignment bytes, so both bounds move by alignment.
                this.blockEnd += this.alignment;
                this.offset = this.alignment;
            }
        }

        if (this.blockEnd > 0)
        {
            code = this.bitBuffer & this.GetMaxCode();
            this.bitBuffer >>= this.GetCurrentCodeSize();
            this.bitCount -= this.GetCurrentCodeSize();
        }
        result.Id = code;
        return result;
    }

    /// <summary>
    /// Reads the next block.
    /// </summary>
    /// <returns></returns>
    protected virtual TaggedValue ReadNextBlock()
    {
        // Reading always restores and saves the stream position, even when the read fails, so the
        // next block follows on.
        TaggedValue result = default(TaggedValue);
        result.IsValid = false;
        lock (this.stream.SyncRoot)
        {
            try
            {
                this.stream.Position = this.streamPosition;
                if (this.stream.Read(this.data, 0, 1) != 1)
                {
                    result.Label = StringTable.DecodeString(2109576927);
                }
                else
                {
                    // The length byte is at index 0 and the data is read from index 1; the buffer
                    // must have room for alignment plus 255 bytes.
                    int length = this.data[0];

                    if (this.stream.Read(this.data, 1, length) == length)
                    {
                        result.IsValid = true;
                        result.Id = length;
                    }
                    else
                    {
                        result.Label = StringTable.DecodeString(2109576927);
                    }
                }
            }
            finally
            {
                this.streamPosition = this.stream.Position;
            }
        }

        return result;
    }
}
