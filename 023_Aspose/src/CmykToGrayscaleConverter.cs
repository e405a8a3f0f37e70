/*
 * Converts a block of four-byte pixels into one gray byte per pixel. Each of the four sample bytes
 * s becomes a factor 1 - s/255. The first three factors, each scaled by the fourth, give R, G and
 * B, which are mixed with the weights 0.2126, 0.7152 and 0.0722.
 */
using System;
using System.Numerics;

/// <summary>
/// Converts CMYK samples to grayscale.
/// </summary>
internal sealed class CmykToGrayscaleConverter : BitPackedCodecBase
{
    /// <summary>
    /// Creates a new converter.
    /// </summary>
    public CmykToGrayscaleConverter()
    {
    }

    protected override void ProcessBlock(byte[] source, int sourceOffset, int count, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        int j, k = 0;
        double K;

        for (k = 0; k < height; k++)
        {
            // Source rows start RowBytes apart, while destination rows start destinationStride
            // apart.
            int l5s = sourceOffset + this.RowBytes * k;
            int srcIdx = l5s;
            int dataIdx = k * destinationStride + destinationOffset;
            for (j = 0; j < width; j++)
            {
                // Because C is 1 - s/255, the factor (1 - C) used below is s/255 again, so R works
                // out to s_C * s_K / 255. For example, bytes 255 and 255 give 255, and a fourth
                // byte of 0 gives 0.
                double C = 1 - (source[srcIdx++] / 255.0);
                double M = 1 - (source[srcIdx++] / 255.0);
                double Y = 1 - (source[srcIdx++] / 255.0);
                K = 1 - (source[srcIdx++] / 255.0);
                double R = Math.Max(0, Math.Min(255, (255 * (1.0 - C) * (1.0 - K))));
                double G = Math.Max(0, Math.Min(255, (255 * (1.0 - M) * (1.0 - K))));
                double B = Math.Max(0, Math.Min(255, (255 * (1.0 - Y) * (1.0 - K))));
                // The cast truncates the weighted sum toward zero.
                destination[dataIdx++] = (byte)(0.2126 * R + 0.7152 * G + 0.0722 * B);
            }
        }
    }
}
