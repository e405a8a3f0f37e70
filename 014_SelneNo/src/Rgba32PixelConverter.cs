/*
 * Builds 32-bit RGBA pixels from single bytes: each call buffers one byte, and the fourth byte
 * completes a pixel that is written out in reverse byte order.
 */
using SelneNo;
#pragma warning disable CS1591

internal sealed class Rgba32PixelConverter : PixelRunDecoder
{
    private readonly byte[] pixelBuffer = new byte[4];
    public Rgba32PixelConverter()
    {
    }
    public override PixelDataFormat GetPixelFormat()
    {
        return PixelDataFormat.Rgba32Bpp;
    }
    /// <summary>
    /// Returns 0 until a pixel is complete, then 4. The buffer index carries over between calls, so
    /// one pixel can span several calls; bytes a, b, c, d come out as d, c, b, a.
    /// </summary>
    public override int DecodeByte(byte value, byte[] output, int offset)
    {
        pixelBuffer[remainingBits++] = value;
        if (remainingBits == 4)
        {
            output[offset++] = (pixelBuffer[3]);
            output[offset++] = (pixelBuffer[2]);
            output[offset++] = (pixelBuffer[1]);
            output[offset] = (pixelBuffer[0]);
            remainingBits = 0;
            return 4;
        }
        return 0;
    }
}
