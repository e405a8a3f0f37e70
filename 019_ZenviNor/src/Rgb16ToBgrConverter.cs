/*
 * Decodes 2-byte little-endian packed pixels into 3-byte blue-green-red pixels. ProcessForward
 * reads 5-5-5 with red in bits 10–14, and ProcessReverse reads 5-6-5 with red in bits 11–15. Both
 * scale each field up to 8 bits with rounding.
 */
using System;

/// <summary>
/// Converter for packed 16-bit color pixels
/// </summary>
internal sealed class Rgb16ToBgrConverter : ChunkTransformer
{
    protected override void ProcessForward(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        const double div31 = (double)byte.MaxValue / 31;

        for (int y = 0; y < height; y++)
        {
            int currPtr;

            // Destination rows start dstW bytes apart from dstX and take three bytes per pixel.
            // Source rows start TargetStride bytes apart from offset and take two.
            int dstY = y * dstW + dstX;

            currPtr = offset + TargetStride * y;

            for (int x = 0; x < width; x++)
            {
                // Get input pixel
                int currPxl = x * 2;

                // This is a pixel value
                short pixel = (short)(src[currPtr + currPxl] | (src[currPtr + currPxl + 1] << 8));

                // Extract color components
                byte r = (byte)(((pixel & 0x7C00) >> 10) * div31 + 0.5f);
                // A field times 255/31, plus 0.5, is truncated: 31 gives 255, 16 gives 132 and 0
                // gives 0. The masks ignore bit 15.
                byte g = (byte)(((pixel & 0x3E0) >> 5) * div31 + 0.5f);
                byte b = (byte)((pixel & 0x1F) * div31 + 0.5f);

                // Set output pixel
                dst[dstY++] = b;
                dst[dstY++] = g;
                dst[dstY++] = r;
            }
        }
    }

    /// <summary>
    /// Reads 5-6-5 pixels: red in bits 11–15, green in 5–10 and blue in 0–4.
    /// </summary>
    protected override void ProcessReverse(byte[] src, int offset, int srcX, int width, int height, byte[] dst, int dstX, int dstW)
    {
        const double div31 = (double)byte.MaxValue / 31;
        const double div63 = (double)byte.MaxValue / 63;

        for (int y = 0; y < height; y++)
        {
            int currPtr;

            int dstY = y * dstW + dstX;

            currPtr = offset + TargetStride * y;

            for (int x = 0; x < width; x++)
            {
                // Get input pixel
                int currPxl = x * 2;

                // This is the pixel with a value
                short pixel = (short)(src[currPtr + currPxl] | (src[currPtr + currPxl + 1] << 8));

                // Extract color components
                byte r = (byte)(((pixel & 0xF800) >> 11) * div31 + 0.5f);
                // Green has six bits and is scaled by 255/63: 63 gives 255 and 32 gives 130.
                byte g = (byte)(((pixel & 0x7E0) >> 5) * div63 + 0.5f);
                byte b = (byte)((pixel & 0x1F) * div31 + 0.5f);

                // Set output pixel
                dst[dstY++] = b;
                dst[dstY++] = g;
                dst[dstY++] = r;
            }
        }
    }
}
