/*
 * Packs variable-length codes into bytes, low bits first, and hands them on in blocks gathered in
 * toPrint behind needSkipRows reserved bytes. FlushBlock stores the data count in byte 0 before
 * passing the buffer on. FinishEncoding writes the end code, flushes any partial byte and block,
 * then writes a one-byte trailer.
 */
using System;
using SelneNo;

internal class LzwEncoder2 : CodecBase
{
    protected LzwEncoder2(
        IAdvancedBufferProcessor bufferProcessor, int width, int samplesPerPixel,
        ByteOrder byteOrder, int predictor,
        IColorPalette palette, int bitsPerPixels)
        : base(
            width, byteOrder, predictor, palette,
            bitsPerPixels)
    {
        this.needSkipRows = 1;
        if (bufferProcessor == null)
        {
            throw new ArgumentNullException(nameof(bufferProcessor));
        }
        this.bufferProcessor = bufferProcessor;
        this.needSkipRows = samplesPerPixel;
        // 255 data bytes fit after the reserved bytes; with needSkipRows 1, a full block has a
        // count of 255 and 256 bytes are passed on.
        this.toPrint = new byte[255 + this.needSkipRows];
        position = this.needSkipRows;
        bufferEnd = this.toPrint.Length;
    }

    public override void FinishEncoding(int count)
    {
        base.FinishEncoding(count);
        WriteKey(EoiCode);
        // Bits left after the last whole byte form one more byte, appended to the open block if it
        // has room and otherwise sent alone by PrintCur after the full block.
        if (position != this.needSkipRows)
        {
            if (blockSize != 0)
            {
                if (position < bufferEnd)
                {
                    this.toPrint[position++] = (byte)data;
                    FlushBlock(position - this.needSkipRows);
                }
                else
                {
                    FlushBlock(position - this.needSkipRows);
                    PrintCur();
                }
            }
            else
            {
                FlushBlock(position - this.needSkipRows);
            }
        }
        else
        {
            if (blockSize != 0)
            {
                PrintCur();
            }
        }

        WriteTrailer();
        this.bufferProcessor.FinishRows(count);
    }

    /// <summary>
    /// With key length 9 and no pending bits, code 0x101 writes byte 0x01 and keeps one bit, 1, for
    /// the next code.
    /// </summary>
    protected override void WriteCode(int code)
    {
        code &= GetMask();
        data = data | (code << blockSize);
        blockSize += GetKeyLength();

        while (blockSize >= 8)
        {
            // A full buffer is flushed before the next byte is stored, so no block holds more than
            // 255 data bytes.
            if (position >= bufferEnd)
            {
                FlushBlock(position - this.needSkipRows);
                position = this.needSkipRows;
            }

            this.toPrint[position++] = (byte)data;
            data = data >> 8;
            blockSize -= 8;
        }
    }

    protected virtual void FlushBlock(int count)
    {
        this.toPrint[0] = (byte)count;
        this.bufferProcessor.ProcessBuffer(this.toPrint, count + 1);
    }

    /// <summary>
    /// A newly allocated byte array holds zero, so the trailer is a single 0 byte.
    /// </summary>
    protected virtual void WriteTrailer()
    {
        this.bufferProcessor.ProcessBuffer(new byte[1], 1);
    }

    protected override void ResetState()
    {
        base.ResetState();
        position = needSkipRows;
    }

    private void PrintCur()
    {
        byte[] buffer;
        if (this.needSkipRows > 0)
        {
            buffer = new byte[2];
            buffer[0] = 1;
            buffer[1] = (byte)data;
        }
        else
        {
            buffer = new byte[1];
            buffer[0] = (byte)data;
        }

        this.bufferProcessor.ProcessBuffer(buffer, buffer.Length);
    }

    private int needSkipRows;
    private IAdvancedBufferProcessor bufferProcessor;
}
