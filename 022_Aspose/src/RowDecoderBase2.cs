/*
 * Decodes rows whose three byte channels are stored as differences from the previous pixel. Each
 * channel adds its byte to a running value, wrapping at 256. EmitRun writes opaque packed 32-bit
 * pixels, while EmitRowBytes only advances the running values. BeginRow sets them to zero so each
 * row's prediction starts from 0.
 */
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class RowDecoderBase2 : PackedBitReader
{
    private readonly int bitness;

    private byte preValue1;
    private byte preValue2;
    private byte preValue3;

    public RowDecoderBase2(int bitsPerValue, int valuesPerPixel, int bitness, Rectangle boundaries)
        : base(bitsPerValue, valuesPerPixel, bitness, boundaries)
    {
        // Byte stride between pixels in the source, taken from bitsPerValue / 8. For example, 32
        // bits give a stride of 4, which skips a fourth byte. The bitness argument goes only to
        // the base.
        this.bitness = bitsPerValue / 8;
    }

    protected override void EmitRun(object destBuffer, ref int destIndex, IList<byte> tempBuffer, int tempIndex, int partScanLineSize, int count)
    {
        int[] buffer = (int[])destBuffer;
        int a1 = this.preValue1;
        int a2 = this.preValue2;
        int a3 = this.preValue3;
        int increment = this.bitness;

        for (int i = 0; i < count; i++)
        {
            // The byte cast wraps the sum, so a running value of 250 plus a delta of 10 gives 4.
            a1 = (byte)(tempBuffer[tempIndex] + a1);
            a2 = (byte)(tempBuffer[tempIndex + 1] + a2);
            a3 = (byte)(tempBuffer[tempIndex + 2] + a3);

            int val = a1 << 16;
            val |= a2 << 8;
            val |= a3;
            // Setting the top eight bits makes every written pixel fully opaque.
            val |= ~0 << 24;
            buffer[destIndex++] = val;

            tempIndex += increment;
        }

        this.preValue1 = (byte)a1;
        this.preValue2 = (byte)a2;
        this.preValue3 = (byte)a3;
    }

    /// <summary>
    /// Keeping the running values in step over bytes that are not emitted lets a later run in the
    /// same row continue from the right values.
    /// </summary>
    protected override void EmitRowBytes(IList<byte> buffer, int index, int outIndex, int count)
    {
        int a1 = this.preValue1;
        int a2 = this.preValue2;
        int a3 = this.preValue3;

        for (int i = 0; i < count; i++)
        {
            a1 = (byte)(buffer[index] + a1);
            a2 = (byte)(buffer[index + 1] + a2);
            a3 = (byte)(buffer[index + 2] + a3);

            index += this.bitness;
        }

        this.preValue1 = (byte)a1;
        this.preValue2 = (byte)a2;
        this.preValue3 = (byte)a3;
    }

    protected override void BeginRow()
    {
        this.preValue1 = 0;
        this.preValue2 = 0;
        this.preValue3 = 0;
    }
}
