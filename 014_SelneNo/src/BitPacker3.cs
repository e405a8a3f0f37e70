/*
 * Packs values of varying bit width into a byte buffer, most significant bit first, and passes
 * filled bytes to an IAdvancedBufferProcessor when the buffer nears its end or a row ends.
 * bitOffset is the index of the byte being filled, and bitsLeft counts that byte's free bits, with
 * 8 meaning the byte is empty.
 */
using SelneNo;

internal sealed class BitPacker3 : BitReader3, IFlushable
{
    private readonly IAdvancedBufferProcessor bufferProcessor;
    private readonly byte[] buffer;
    private readonly int bufferSize;
    private int bitsLeft;

    public void AdvanceByte()
    {
        // Pads to a byte boundary. A partly filled byte is closed, and an empty one is left as is.
        if (this.bitsLeft != 8)
        {
            this.bitOffset++;
            this.bitsLeft = 8;
        }
    }

    public void FlushRow()
    {
        FlushBuffer();
        this.bufferProcessor.FinishRow();
    }
    
    public void Flush()
    {
        System.Array.Clear(this.buffer, 0, this.buffer.Length);
        this.bitsLeft = 8;
        this.Reset();
    }

    public void WriteBits(ColorFormatInfo formatInfo)
    {
        int numBits = formatInfo.GetKind();
        int value = formatInfo.GetPrecision();
        
        // Fills the current byte from the top bits of value first. For example, with bitsLeft 3
        // and numBits 5, value >> 2 is ORed into the byte, and the last 2 bits go into a fresh
        // byte.
        while (numBits > this.bitsLeft)
        {
            this.buffer[this.bitOffset] = (byte)(this.buffer[this.bitOffset] | (value >> (numBits - this.bitsLeft)));
            numBits -= this.bitsLeft;
            this.bitOffset++;
            this.bitsLeft = 8;
        }

        this.buffer[GetIndex()] |= (byte)((value & PhotometricMapper.uqm()[numBits]) << (this.bitsLeft - numBits));
        this.bitsLeft -= numBits;

        if (this.bitsLeft == 0)
        {
            this.bitOffset++;
            this.bitsLeft = 8;
        }

        // Flushes once fewer than three bytes remain past bitOffset.
        if (this.bitOffset + 3 > this.bufferSize)
        {
            FlushBuffer();
        }
    }

    private void FlushBuffer()
    {
        if (this.bitOffset > 0)
        {
            this.bufferProcessor.ProcessBuffer(this.buffer, this.bitOffset);
            if (this.bitsLeft == 8)
            {
                System.Array.Clear(this.buffer, 0, this.buffer.Length);
            }
            else
            {
                // A partly written byte is moved to the front so that packing resumes in it after
                // bitOffset is reset.
                this.buffer[0] = this.buffer[GetIndex()];
                System.Array.Clear(this.buffer, 1, this.buffer.Length - 1);
            }

            this.bitOffset = 0;
        }
    }

    private int GetIndex()
    {
        if (this.bitOffset <= this.buffer.Length - 1)
        {
            return this.bitOffset;
        }

        return this.buffer.Length - 1;
    }
}
