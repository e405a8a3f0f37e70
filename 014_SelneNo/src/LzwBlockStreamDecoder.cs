using System;
using SelneNo;

/// <summary>
/// Decodes the codes read from the length-prefixed data blocks of a stream.
/// </summary>
internal class LzwBlockStreamDecoder : LzDictionaryCoder
{
    /// <summary>
    /// The number of bytes in front of the block data in the buffer.
    /// </summary>
    private int blockOverhead;

    /// <summary>
    /// The stream.
    /// </summary>
    private StreamContainer stream;

    /// <summary>
    /// The end of the current block in the buffer.
    /// </summary>
    private int blockEnd;

    /// <summary>
    /// The position of the next block in the stream.
    /// </summary>
    private long streamStartPosition;

    /// <summary>
    /// Initializes a new instance of the <see cref="LzwBlockStreamDecoder" /> class.
    /// </summary>
    /// <param name="stream">The stream</param>
    /// <param name="codeSize">The initial code size.</param>
    public LzwBlockStreamDecoder(StreamContainer stream, int codeSize)
        : this(stream, codeSize, BitOrder.LeastSignificantBitFirst, 1)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="LzwBlockStreamDecoder"/> class.
    /// </summary>
    /// <param name="stream">The stream.</param>
    /// <param name="codeSize">The initial code size.</param>
    /// <param name="bitOrder">The bit order.</param>
    /// <param name="blockOverhead">The number of bytes in front of the block data.</param>
    /// <exception cref="System.ArgumentNullException">stream</exception>
    protected LzwBlockStreamDecoder(StreamContainer stream, int codeSize, BitOrder bitOrder, int blockOverhead)
        : base(codeSize, bitOrder)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522895426));
        }

        lock (stream.SyncRoot)
        {
            this.stream = stream;
            this.streamStartPosition = this.stream.Position;
        }

        this.blockOverhead = blockOverhead;
        // A block holds at most 255 data bytes, because its length is stored in one byte, plus the
        // overhead bytes in front of the data.
        this.buffer = new byte[255 + this.blockOverhead];
        // The block end and read position both start at the overhead, so the first read finds the
        // buffer empty and loads a block.
        this.blockEnd = this.blockOverhead;
        this.currentPosition = this.blockOverhead;
    }

    /// <summary>
    /// Gets the buffer.
    /// </summary>
    /// <returns>The data buffer.</returns>
    protected byte[] GetBlockBuffer()
    {
        return this.buffer;
    }

    /// <summary>
    /// Sets the buffer.
    /// </summary>
    /// <param name="buffer">The buffer.</param>
    protected void SetBlockBuffer(byte[] buffer)
    {
        this.buffer = buffer;
    }

    /// <summary>
    /// Gets the stream.
    /// </summary>
    /// <returns>The stream instance.</returns>
    protected StreamContainer GetStream()
    {
        return this.stream;
    }

    /// <summary>
    /// Reads the next code, loading the next block when the buffer runs out.
    /// </summary>
    /// <returns>Read result</returns>
    protected override Flags3 ReadNextCode()
    {
        Flags3 result = default(Flags3);
        result.IsSet = true;
        int code = this.GetEndOfInformationCode();
        while (this.bitCount < this.GetCodeSize())
        {
            if (this.currentPosition < this.blockEnd)
            {
                // Bytes are added above the bits already held, so codes are read least significant
                // bit first.
                this.bitAccumulator = this.buffer[this.currentPosition++] << this.bitCount | this.bitAccumulator;
                this.bitCount += 8;
            }
            else
            {
                Flags3 block = this.ReadNextBlock();
                if (!block.IsSet)
                {
                    // A failed block read is passed back with its message in place of a code.
                    return block;
                }

                this.blockEnd = block.Level;
                // A zero-length block marks the end of the data; the end-of-information code is
                // then returned.
                if (this.blockEnd <= 0)
                {
                    break;
                }

                // The data sits after the overhead bytes, so both the end and the read position
                // are shifted by it.
                this.blockEnd += this.blockOverhead;
                this.currentPosition = this.blockOverhead;
            }
        }

        if (this.blockEnd > 0)
        {
            code = this.bitAccumulator & this.GetCodeMask();
            this.bitAccumulator >>= this.GetCodeSize();
            this.bitCount -= this.GetCodeSize();
        }

        result.Level = code;
        return result;
    }

    /// <summary>
    /// Reads next block to the internal reader buffer
    /// </summary>
    /// <returns>Read result</returns>
    protected virtual Flags3 ReadNextBlock()
    {
        Flags3 output = default(Flags3);
        output.IsSet = false;

        lock (this.stream.SyncRoot)
        {
            try
            {
                // The stream position is restored under the lock because other readers may move
                // the shared stream between blocks.
                this.stream.Position = this.streamStartPosition;

                // chunk header
                if (this.stream.Read(this.buffer, 0, 1) != 1)
                {
                    output.Label = StringTable.GetString(1522895415);
                    return output;
                }

                int amount = this.buffer[0];
                // The length byte and the data share the buffer, so the data is read starting at
                // index 1.
                if (this.stream.Read(this.buffer, 1, amount) != amount)
                {
                    output.Label = StringTable.GetString(1522895415);
                    return output;
                }

                output.IsSet = true;
                output.Level = amount;
            }
            finally
            {
                // The next position is saved even when the read fails, so the next call continues
                // where this one stopped.
                this.streamStartPosition = this.stream.Position;
            }
        }

        return output;
    }
}
