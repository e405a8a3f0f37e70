/// <summary>
/// Packs bit fields into a 32-bit register from the top down and writes whole bytes to a
/// BigEndianStreamContainer. A byte written after 0xFF carries only seven bits, so its top bit is
/// 0. shiftCounter counts the free low bits and is 32 when the register is empty. ProcessBlock
/// hands blocks to the filters, so SetFilters must come first.
/// </summary>
internal sealed class StuffedBitWriter : IPipelineRunner
{
    private uint register; /* C register, base of coding interval */
    private int shiftCounter; /* CT register, shift counter, at the end mustn't be < 0 */
    private bool lastByteWasFF = false; /* if last outputted byte was 0xFF */
    private BigEndianStreamContainer stream;
    private int bytesWritten = 0;

    private IBlockTransform[] filters;

    public StuffedBitWriter(BigEndianStreamContainer stream)
    {
        this.stream = stream;
        this.shiftCounter = 32;
        this.register = 0x00000000;
    }

    public void SetFilters(IBlockTransform[] filters)
    {
        this.filters = filters;
    }

    public void ProcessBlock(int filterIndex, byte[] buffer, int offset, int count, int stride)
    {
        filters[filterIndex].Encode(buffer, offset, count, stride);
    }

    public void ProcessBlockInPlace(int filterIndex, byte[] buffer, int offset, int count, int stride)
    {
    }

    public void Reset()
    {
        FlushBytes();
        if (lastByteWasFF)
        {
            WriteBits(0, ((shiftCounter - 1) % 8));
        }
        else
        {
            WriteBits(0, ((shiftCounter) % 8));
        }

        FlushBytes();
    }

    public void WriteOnes(int count)
    {
        // count 3 writes (1 << 3) - 1 = 7, that is, three 1 bits.
        WriteBits((1 << count) - 1, count);
    }

    public void WriteBits(int bits, int count)
    {
        this.shiftCounter -= count;
        int c;
        // If the field fits, it is ORed in just below the bits already held; in an empty register,
        // count 5 fills bits 31 to 27.
        if (this.shiftCounter >= 0)
        {
            c = (int)this.register;
            c |= (int)(bits << this.shiftCounter);
            this.register = (uint)c;
            return;
        }

        c = (int)this.register;
        // If it overflows, the top part fills the register, the register is written out, and the
        // remaining low bits then go to the top.
        c |= (int)((uint)bits >> -this.shiftCounter);
        this.register = (uint)c;

        FlushBytes();

        if (this.shiftCounter < 0)
        {
            c = (int)this.register;
            c |= (int)((uint)bits >> -this.shiftCounter);
            this.register = (uint)c;
            FlushBytes();
        }

        c = (int)this.register;
        c |= (int)(bits << this.shiftCounter);
        this.register = (uint)c;
    }

    public void FlushBytes()
    {
        for (int i = 0; i < 4; i++)
        {
            if (this.shiftCounter >= 32)
            {
                return;
            }

            byte b;

            if (this.lastByteWasFF)
            {
                // After 0xFF only the top seven bits go out, so the byte's high bit is 0.
                b = (byte)(this.register >> 25);
                this.stream.WriteByte(b);
                this.register = this.register << 7;
                this.shiftCounter += 7;
            }
            else
            {
                b = (byte)(this.register >> 24);
                this.stream.WriteByte(b);
                this.register = this.register << 8;
                this.shiftCounter += 8;
            }

            this.lastByteWasFF = b == (byte)0xff;
            this.bytesWritten++;
        }
    }

    public int GetBytesWritten()
    {
        // Counts whole bytes still held in the register as well: at shiftCounter 12 there are 20
        // pending bits, which count as 2 bytes.
        return this.bytesWritten + (32 - this.shiftCounter) / 8;
    }
}
