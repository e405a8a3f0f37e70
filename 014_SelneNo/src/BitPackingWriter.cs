/*
 * Packs variable-width codes from the base encoder into bytes, least significant bit first, and
 * hands them to a buffer processor in blocks. Bytes collect in a buffer that reserves headerSize
 * leading bytes and holds 255 data bytes, and FlushBuffer stores the data length in byte 0 before
 * passing the block on. SetPass ends a pass: it emits the end-of-information code, flushes full
 * and partial bytes, writes a one-byte zero block, and then calls FinishRows.
 */
using System;
using System.Text;
using SelneNo;
using SelneNo.ImageOptions;

internal partial class BitPackingWriter : LzwEncoderBase
{
    public BitPackingWriter(IAdvancedBufferProcessor bufferProcessor, int codeSize)
        : this(bufferProcessor, codeSize, 1, default(BitOrder), 0, null, -1)
    {
    }

    protected BitPackingWriter(IAdvancedBufferProcessor bufferProcessor, int codeSize, int blockHeaderSize, BitOrder bitOrder, int option, IColorPalette palette, int transparentIndex)
        : base(codeSize, bitOrder, option, palette, transparentIndex)
    {
        headerSize = 1;
        if (bufferProcessor == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1522895375));
        }
        processor = bufferProcessor;
        headerSize = blockHeaderSize;
        // Capacity is 255 data bytes plus the header, so the length FlushBuffer writes into byte 0
        // always fits in one byte.
        buffer = new byte[255 + headerSize];
        bufferPosition = headerSize;
        bufferCapacity = buffer.Length;
    }

    public override void SetPass(int pass)
    {
        base.SetPass(pass);
        EmitCode(GetEndOfInformationCode());
        if (bufferPosition != headerSize)
        {
            // WriteBits leaves fewer than 8 bits in the accumulator, so a nonzero count means one
            // partial byte, with its upper bits zero, still has to go out.
            if (bitCount != 0)
            {
                if (bufferPosition < bufferCapacity)
                {
                    buffer[bufferPosition++] = (byte) bitAccumulator;
                    FlushBuffer(bufferPosition - headerSize);
                }
                else
                {
                    // When the buffer is full the partial byte cannot be appended, so it is sent
                    // as its own short block after the full one.
                    FlushBuffer(bufferPosition - headerSize);
                    FlushPendingBits();
                }
            }
            else
            {
                FlushBuffer(bufferPosition - headerSize);
            }
        }
        else if (bitCount != 0)
        {
            FlushPendingBits();
        }
        FlushEmptyBuffer();
        processor.FinishRows(pass);
    }

    protected override void WriteBits(int code)
    {
        code &= GetCodeMask();
        // New codes go in above the bits already pending. Example: with a 9-bit code 0x1FF and
        // nothing pending, one 0xFF byte is stored and 1 bit stays in the accumulator.
        bitAccumulator |= (code << bitCount);
        bitCount += GetCodeSize();
        while (bitCount >= 8)
        {
            if (bufferPosition < bufferCapacity)
            {
                buffer[bufferPosition++] = (byte) bitAccumulator;
                bitAccumulator >>= 8;
                bitCount -= 8;
            }
            else
            {
                // A full buffer is flushed before the loop runs again, so no byte is dropped; the
                // remaining bits are stored on the next pass of the loop.
                FlushBuffer(bufferPosition - headerSize);
                bufferPosition = headerSize;
            }
        }
    }

    protected virtual void FlushBuffer(int length)
    {
        buffer[0] = (byte) length;
        processor.ProcessBuffer(buffer, length + 1);
    }

    protected virtual void FlushEmptyBuffer()
    {
        // A new single-byte array is zero, so this sends a zero-length block after the data.
        processor.ProcessBuffer(new byte[1], 1);
    }

    protected override void Reset()
    {
        base.Reset();
        bufferPosition = headerSize;
    }

    void FlushPendingBits()
    {
        byte[] block;
        if (headerSize > 0)
        {
            block = new byte[2];
            block[0] = 1;
            block[1] = (byte) bitAccumulator;
            processor.ProcessBuffer(block, 2);
        }
        else
        {
            block = new byte[1];
            block[0] = (byte) bitAccumulator;
            processor.ProcessBuffer(block, 1);
        }
    }
}
