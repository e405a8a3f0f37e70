internal partial class BitPackingEncoder : EncoderBase
{
    public BitPackingEncoder(IBufferedWriter writer, int codeSize) : this(writer, codeSize, 1, default(DecoderMode), 0, null, -1)
    {
    }

    /// <summary>
    /// Reserves headerLength bytes at the start of the buffer for a block length prefix, with room
    /// for up to 255 data bytes after it; the public constructor uses a one-byte header.
    /// </summary>
    protected BitPackingEncoder(IBufferedWriter writer, int codeSize, int headerSize, DecoderMode mode, int initialOffset, ZenviNor.IColorPalette palette, int transparentIndex) : base(codeSize, mode, initialOffset, palette, transparentIndex)
    {
        if (writer == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(-933985158));
        }
        output = writer;
        headerLength = headerSize;
        buffer = new byte[255 + headerLength];
        bufferPos = headerLength;
        bufferLimit = buffer.Length;
    }

    protected byte[] GetBuffer()
    {
        return buffer;
    }

    protected IBufferedWriter GetOutputStream()
    {
        return output;
    }

    /// <summary>
    /// After the base call, the end code is packed first so its bits are in the buffer before
    /// flushing. Any buffered bytes and leftover bits are then written as final blocks, followed by
    /// the end marker and Complete.
    /// </summary>
    public override void WriteCodeAndAdvance(int code)
    {
        base.WriteCodeAndAdvance(code);
        EmitCode(GetEndCode());
        if (bufferPos != headerLength)
        {
            if (bitCount != 0)
            {
                // A partial byte goes into the current block only if the buffer has room;
                // otherwise the full block is written and the leftover bits become a block of
                // their own.
                if (bufferPos < bufferLimit)
                {
                    buffer[bufferPos++] = (byte)bitBuffer;
                    WriteBlockSize(bufferPos - headerLength);
                }
                else
                {
                    WriteBlockSize(bufferPos - headerLength);
                    WriteRemainingBits();
                }
            }
            else
            {
                WriteBlockSize(bufferPos - headerLength);
            }
        }
        else if (bitCount != 0)
        {
            WriteRemainingBits();
        }
        WriteEndMarker();
        output.Complete(code);
    }

    protected override void WriteBits(int code)
    {
        // Bits accumulate least significant first. With a 9-bit code size, the first code emits
        // one byte and leaves 1 bit in bitBuffer for the next code.
        code &= GetCodeMask();
        bitBuffer |= code << bitCount;
        bitCount += GetCodeSize();
        while (bitCount >= 8)
        {
            if (bufferPos < bufferLimit)
            {
                buffer[bufferPos++] = (byte)bitBuffer;
                bitBuffer >>= 8;
                bitCount -= 8;
            }
            else
            {
                // A full buffer is written as one block and reused; the loop then retries the same
                // byte, since bitCount is still at least 8.
                WriteBlockSize(bufferPos - headerLength);
                bufferPos = headerLength;
            }
        }
    }

    protected virtual void WriteBlockSize(int size)
    {
        // The length goes into the first buffer byte, and size + 1 bytes are written so the prefix
        // travels with its data; with the default header a full block writes 256 bytes.
        buffer[0] = (byte)size;
        output.WriteBlock(buffer, size + 1);
    }

    protected virtual void WriteEndMarker()
    {
        // A single zero byte closes the block sequence.
        output.WriteBlock(new byte[1], 1);
    }

    private void WriteRemainingBits()
    {
        byte[] block;
        // With a header, the leftover byte is written as its own block, prefixed by a length of 1.
        if (headerLength > 0)
        {
            block = new byte[2]
            {
                (byte)1,
                (byte)bitBuffer
            };
        }
        else
        {
            block = new byte[1] { (byte)bitBuffer };
        }
        output.WriteBlock(block, block.Length);
    }
}
