/*
 * Reverses horizontal differencing on 16-bit samples, where each stored sample is a delta from the
 * same sample of the previous pixel. A running sum per sample rebuilds the values. WriteSegment
 * writes the rebuilt values back into the buffer, while OnRowSegment only advances the sums.
 * previousValues carries the sums between segments of a row, and OnRowStart resets them to zero.
 */
using System;
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

internal sealed class Tiff16BitPredictor : ScanlineBitReader
{
    private readonly int bytesPerPixel;
    private readonly int samplesPerPixel;
    private readonly int[] previousValues;
    private readonly bool isLittleEndian;

    public Tiff16BitPredictor(int bitsPerPixel, int width, int height, Rectangle area, TiffByteOrder byteOrder)
        : base(bitsPerPixel, width, height, area)
    {
        // For 48 bits per pixel this gives 6 bytes and 3 samples.
        this.bytesPerPixel = bitsPerPixel / 8;
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        this.samplesPerPixel = this.bytesPerPixel / 2;
        this.previousValues = new int[this.samplesPerPixel];
    }

    protected override void WriteSegment(ref int pixelIndex, byte[] buffer, int offset, int length, int pixelCount)
    {
        // In little-endian data the high byte is the second byte of each pair.
        int highIndex = this.isLittleEndian ? 1 : 0;
        int lowIndex = 1 - highIndex;
        int[] sums = new int[this.samplesPerPixel];
        Array.Copy(this.previousValues, sums, this.samplesPerPixel);

        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            for (int sample = 0; sample < this.samplesPerPixel; sample++)
            {
                int position = offset + 2 * sample;
                // The short cast makes the delta signed. With a previous sum of 0, the
                // little-endian bytes FF FF give -1 and a sum of 0xFFFF, and a following delta of
                // 2 wraps the sum to 1.
                short delta = (short)((buffer[position + highIndex] << 8) | buffer[position + lowIndex]);
                sums[sample] = (sums[sample] + delta) & 0xFFFF;
                buffer[position + highIndex] = (byte)(sums[sample] >> 8);
                buffer[position + lowIndex] = (byte)sums[sample];
            }

            // offset steps over a whole pixel, while position picks each sample's two bytes within
            // it.
            offset += this.bytesPerPixel;
        }

        pixelIndex += pixelCount;
        // Saved so that the next segment in the same row continues from these sums.
        Array.Copy(sums, this.previousValues, this.samplesPerPixel);
    }

    protected override void OnRowStart()
    {
        // Each row starts from zero, so its first delta is taken as the sample value itself.
        Array.Clear(this.previousValues, 0, this.previousValues.Length);
    }

    protected override void OnRowSegment(byte[] buffer, int offset, int length, int pixelCount)
    {
        int highIndex = this.isLittleEndian ? 1 : 0;
        int lowIndex = 1 - highIndex;
        int[] sums = new int[this.samplesPerPixel];
        Array.Copy(this.previousValues, sums, this.samplesPerPixel);

        for (int pixel = 0; pixel < pixelCount; pixel++)
        {
            for (int sample = 0; sample < this.samplesPerPixel; sample++)
            {
                int position = offset + 2 * sample;
                short delta = (short)((buffer[position + highIndex] << 8) | buffer[position + lowIndex]);
                // The sums advance exactly as in WriteSegment, but the buffer is left unchanged
                // and no pixel index is moved.
                sums[sample] = (sums[sample] + delta) & 0xFFFF;
            }

            offset += this.bytesPerPixel;
        }

        Array.Copy(sums, this.previousValues, this.samplesPerPixel);
    }
}
