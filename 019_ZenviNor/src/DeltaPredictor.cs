/*
 * Reverses horizontal byte-wise delta coding of raster rows. Each channel byte becomes the sum,
 * modulo 256, of itself and the same channel of the pixel before. The running totals live in
 * previous. OnRowStart zeroes them so each row starts from zero, and they carry over between calls
 * within the same row.
 */
using System;
using System.Collections.Generic;
using ZenviNor;

internal sealed class DeltaPredictor : RasterRowWriter
{
    private readonly int bytesPerPixel;
    private readonly byte[] previous;
    public DeltaPredictor(int bitsPerPixel, int width, int height, Rectangle bounds) : base(bitsPerPixel, width, height, bounds) { bytesPerPixel = bitsPerPixel / 8; previous = new byte[bytesPerPixel]; }
    /// <summary>
    /// With 3 bytes per pixel and previous zeroed, channel 0 deltas 10, 5 and 250 decode to 10, 15
    /// and 9, because 265 wraps to 9. position advances by pixels, not bytes.
    /// </summary>
    protected override void WritePixels(ref int position, IList<byte> data, int offset, int row, int count) { int[] sums = new int[bytesPerPixel]; int channel = 0; for (; channel < bytesPerPixel; channel++) { sums[channel] = previous[channel]; } for (int pixel = 0; pixel < count; pixel++) { channel = 0; for (; channel < bytesPerPixel; channel++) { sums[channel] = (byte)(data[offset + channel] + sums[channel]); data[offset + channel] = (byte)sums[channel]; } offset += bytesPerPixel; } position = position + count; channel = 0; for (; channel < bytesPerPixel; channel++) { previous[channel] = (byte)sums[channel]; } }
    protected override void OnRowStart() { Array.Clear(previous, 0, previous.Length); }
    /// <summary>
    /// Computes the same sums as WritePixels but leaves data unchanged. It only advances previous,
    /// so later pixels in the row stay in step.
    /// </summary>
    protected override void OnFill(IList<byte> data, int offset, int row, int count) { int[] sums = new int[bytesPerPixel]; int channel = 0; for (; channel < bytesPerPixel; channel++) { sums[channel] = previous[channel]; } for (int pixel = 0; pixel < count; pixel++) { channel = 0; for (; channel < bytesPerPixel; channel++) { sums[channel] = (byte)(data[offset + channel] + sums[channel]); } offset += bytesPerPixel; } channel = 0; for (; channel < bytesPerPixel; channel++) { previous[channel] = (byte)sums[channel]; } }
}
