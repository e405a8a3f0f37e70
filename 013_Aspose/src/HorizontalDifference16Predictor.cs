/*
 * Reverses 16-bit horizontal differencing on pixel rows. Each sample in the buffer is read as a
 * signed delta and added to the running value of the same channel, and the result is written back
 * in place in the stream's byte order. The running value for each channel lives in previous, so
 * one row can be handled across several calls. Reset zeroes those values, and Encode advances them
 * over pixels without writing to the buffer.
 */
using System;

internal sealed class HorizontalDifference16Predictor : OffsetBase
{
    /// <summary>
    /// Whole bytes per pixel. samplesPerPixel assumes two bytes per sample, so 48 bits gives 6
    /// bytes and 3 samples.
    /// </summary>
    private readonly int bytesPerPixel;

    private readonly int samplesPerPixel;

    /// <summary>
    /// Last rebuilt value for each channel, carried from one call to the next.
    /// </summary>
    private readonly int[] previous;

    private readonly bool littleEndian;

    public HorizontalDifference16Predictor(int bitsPerPixel, int width, int height, BlockRegion region, ByteOrder byteOrder)
        : base(bitsPerPixel, width, height, region)
    {
        this.bytesPerPixel = bitsPerPixel / 8;
        this.littleEndian = byteOrder == ByteOrder.LittleEndian;
        this.samplesPerPixel = this.bytesPerPixel / 2;
        this.previous = new int[this.samplesPerPixel];
    }

    protected override void InvertPixels(ref int position, byte[] buffer, int offset, int length, int count)
    {
        // Works on a local copy of the running values and stores it back only after all count
        // pixels are done.
        int[] sums = new int[this.samplesPerPixel];
        Array.Copy(this.previous, sums, this.samplesPerPixel);
        int pixel;
        int sample;
        short delta;
        if (this.littleEndian)
        {
            for (pixel = 0; pixel < count; pixel++)
            {
                sample = 0;
                while (sample < this.samplesPerPixel)
                {
                    // Low byte comes first. The cast to short makes the delta signed, so bytes
                    // 0xFF,0xFF give -1.
                    delta = (short)((buffer[offset + sample * 2 + 1] << 8) | buffer[offset + sample * 2]);
                    // The mask keeps the sum in 0..65535 so it wraps. A previous value of 0xFFFF
                    // plus a delta of 1 gives 0, and 0x0100 plus -1 gives 0x00FF.
                    sums[sample] = (sums[sample] + delta) & 0xFFFF;
                    buffer[offset + sample * 2 + 1] = (byte)(sums[sample] >> 8);
                    buffer[offset + sample * 2] = (byte)sums[sample];
                    sample++;
                }

                offset += this.bytesPerPixel;
            }
        }
        else
        {
            for (pixel = 0; pixel < count; pixel++)
            {
                sample = 0;
                while (sample < this.samplesPerPixel)
                {
                    // Big-endian variant: high byte first, with the same signed delta and wrapping
                    // sum.
                    delta = (short)((buffer[offset + sample * 2] << 8) | buffer[offset + sample * 2 + 1]);
                    sums[sample] = (sums[sample] + delta) & 0xFFFF;
                    buffer[offset + sample * 2] = (byte)(sums[sample] >> 8);
                    buffer[offset + sample * 2 + 1] = (byte)sums[sample];
                    sample++;
                }

                offset += this.bytesPerPixel;
            }
        }

        // position counts pixels, not bytes.
        position += count;
        Array.Copy(sums, this.previous, this.samplesPerPixel);
    }

    protected override void Reset()
    {
        Array.Clear(this.previous, 0, this.previous.Length);
    }

    /// <summary>
    /// Computes the same wrapped running sums as InvertPixels over count pixels, but only updates
    /// previous.
    /// </summary>
    protected override void Encode(byte[] buffer, int offset, int length, int count)
    {
        int[] sums = new int[this.samplesPerPixel];
        Array.Copy(this.previous, sums, this.samplesPerPixel);
        int pixel;
        int sample;
        short delta;
        if (this.littleEndian)
        {
            for (pixel = 0; pixel < count; pixel++)
            {
                sample = 0;
                while (sample < this.samplesPerPixel)
                {
                    delta = (short)((buffer[offset + sample * 2 + 1] << 8) | buffer[offset + sample * 2]);
                    sums[sample] = (sums[sample] + delta) & 0xFFFF;
                    sample++;
                }

                offset += this.bytesPerPixel;
            }
        }
        else
        {
            for (pixel = 0; pixel < count; pixel++)
            {
                sample = 0;
                while (sample < this.samplesPerPixel)
                {
                    delta = (short)((buffer[offset + sample * 2] << 8) | buffer[offset + sample * 2 + 1]);
                    sums[sample] = (sums[sample] + delta) & 0xFFFF;
                    sample++;
                }

                offset += this.bytesPerPixel;
            }
        }

        Array.Copy(sums, this.previous, this.samplesPerPixel);
    }
}
