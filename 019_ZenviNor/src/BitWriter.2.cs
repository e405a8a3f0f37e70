/*
 * Packs fixed-width values into bytes, most significant bits first, and collects finished bytes in
 * a 255-byte buffer that goes to the output processor whenever it fills or a row ends. WriteBits
 * appends GetBitsPerValue() bits to an integer accumulator and drains whole bytes from it.
 * FinishRow encodes the termination value, flushes pending bytes, pads the leftover bits into one
 * last byte and resets all three counters for the next row.
 */
#pragma warning disable
using ZenviNor;


internal sealed class BitWriter : BitWriterBase
{
    #region Fields

    private int accumulator;
    private int bitCount;
    private byte bytesToWrite;
    private byte[] outputBuffer;
    #endregion

    #region Constructors

    public BitWriter(IAdvancedBufferProcessor output, int channel) : base(output, channel, BlockFlags.MQ)
    {
        // bytesToWrite is a byte, so 255 is the largest count it can hold, and WriteBits flushes
        // as soon as that count is reached.
        this.outputBuffer = new byte[255];
        this.bytesToWrite = 0;
    }

    #endregion

    #region Public Methods

    public override void FinishRow(int val)
    {
        base.FinishRow(val);

        this.EncodeValue(this.GetTerminationValue());

        if (this.bytesToWrite > 0)
        {
            this.FlushBuffer(this.bytesToWrite);
        }

        this.bytesToWrite = 0;

        if (this.bitCount > 0)
        {
            // Left-aligns the leftover bits and zero-fills the rest: with bitCount 3 and low bits
            // 101, the byte written is 10100000.
            this.outputBuffer[this.bytesToWrite++] = (byte)(this.accumulator << (8 - this.bitCount));
        }

        // Called even when bytesToWrite is 0, so the output always receives a final buffer before
        // FinishRows.
        this.GetOutput().ProcessBuffer(this.outputBuffer, this.bytesToWrite);
        this.GetOutput().FinishRows(val);

        this.bitCount = 0;
        this.bytesToWrite = 0;
        this.accumulator = 0;
    }
    #endregion

    #region Protected Methods

    // protected methods
    protected override int ComputeMaxValue(int value)
    {
        int result = value - 1;
        return result;
    }

    protected override void WriteBits(int bits)
    {
        // Older bits are never masked off; they move toward the top of the int, and each byte cast
        // keeps only eight bits. Example with 3 bits per value: after three writes bitCount is 9,
        // accumulator >> 1 yields one byte, and bitCount drops to 1.
        this.accumulator = (this.accumulator << this.GetBitsPerValue()) | bits;
        this.bitCount += this.GetBitsPerValue();

        while (this.bitCount >= 8)
        {
            this.outputBuffer[this.bytesToWrite++] = (byte)(this.accumulator >> (this.bitCount - 8));

            if (this.bytesToWrite == this.outputBuffer.Length)
            {
                this.FlushBuffer(this.bytesToWrite);

                this.outputBuffer = new byte[255];
                this.bytesToWrite = 0;
            }

            this.bitCount -= 8;
        }
    }
    #endregion

    #region Private Methods

    // private methods
    private void FlushBuffer(byte count)
    {
        this.GetOutput().ProcessBuffer(this.outputBuffer, count);
    }
    #endregion
}
