/*
 * Undoes horizontal byte-wise delta coding: each channel byte becomes its sum with the same
 * channel of the previous pixel, modulo 256. The running sum lives in previousPixel across the
 * segments of a row and is reset to zero by OnRowStart. Each row therefore starts fresh, while a
 * row split into segments continues.
 */
using System;
using SelneNo;

internal sealed class SumFilter : ScanlineBitReader
{
    private readonly int bytesPerPixel;

    private readonly byte[] previousPixel;

    public SumFilter(int bitsPerPixel, int width, int height, Rectangle bounds) : base(bitsPerPixel, width, height, bounds)
    {
        // Integer division: 24 bits give 3 channels, while any depth under 8 gives 0, so nothing
        // is summed.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.previousPixel = new byte[this.bytesPerPixel];
    }

    protected override void WriteSegment(ref int position, byte[] data, int offset, int length, int pixelCount)
    {
        var sums = new int[this.bytesPerPixel];
        int channel = 0;
        for (; channel < this.bytesPerPixel; channel++)
        {
            sums[channel] = this.previousPixel[channel];
        }

        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            channel = 0;
            for (; channel < this.bytesPerPixel; channel++)
            {
                // With one channel and a previous byte of 250, the bytes 10 and 3 become (10 +
                // 250) & 255 = 4 and then 7.
                sums[channel] = (byte)(data[offset + channel] + sums[channel]);
                data[offset + channel] = (byte)sums[channel];
            }

            offset += this.bytesPerPixel;
        }

        // position advances by pixels, not bytes.
        position = position + pixelCount;
        channel = 0;
        for (; channel < this.bytesPerPixel; channel++)
        {
            this.previousPixel[channel] = (byte)sums[channel];
        }
    }

    protected override void OnRowStart()
    {
        Array.Clear(this.previousPixel, 0, this.previousPixel.Length);
    }

    /// <summary>
    /// Computes the same running sums as WriteSegment but leaves data untouched. Only previousPixel
    /// is updated, so later segments of the row still sum correctly.
    /// </summary>
    protected override void OnRowSegment(byte[] data, int offset, int length, int pixelCount)
    {
        int[] sums = new int[this.bytesPerPixel];
        int channel = 0;
        for (; channel < this.bytesPerPixel; channel++)
        {
            sums[channel] = this.previousPixel[channel];
        }

        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            channel = 0;
            for (; channel < this.bytesPerPixel; channel++)
            {
                sums[channel] = (byte)(data[offset + channel] + sums[channel]);
            }

            offset += this.bytesPerPixel;
        }

        channel = 0;
        for (; channel < this.bytesPerPixel; channel++)
        {
            this.previousPixel[channel] = (byte)sums[channel];
        }
    }
}
