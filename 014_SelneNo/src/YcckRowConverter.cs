/*
 * Converts rows of three-byte YCbCr pixels to RGB with the usual JPEG coefficients. It splits that
 * RGB into CMYK with black extraction and writes four bytes per pixel.
 */
using System;

/// <summary>
/// JPEG CMYK Exporter.
/// </summary>
internal sealed class YcckRowConverter : YCbCrDecoderBase
{
    protected override void ConvertYcckRow(byte[] sourceArgbs, int sourceIndex, int sourceStride, int pixelsPerLine, int linesPerBlock, byte[] destinationArgbs, int destinationIndex, int destinationStride)
    {
        short mCb = default;
        for (int y = 0; y < linesPerBlock; y++)
        {
            int sourceOffset = sourceIndex + TargetStride * y;
            int destinationOffset = destinationIndex + destinationStride * y;
            float K;
            for (int x = 0; x < pixelsPerLine; x++)
            {
                var Y = (short)sourceArgbs[sourceOffset++];
                mCb = (short)sourceArgbs[sourceOffset++];
                var mCr = (short)sourceArgbs[sourceOffset++];
                // Cb and Cr are centred on 128. r, g and b can fall outside 0 to 255, and they are
                // clamped only at the output.
                var r = (float)(Y + 1.402 * (mCr - 128));
                var g = (float)(Y - 0.34414 * (mCb - 128) - 0.71414 * (mCr - 128));
                var b = (float)(Y + 1.772 * (mCb - 128));
                var C = 1 - (r / 255f);
                var M = 1 - (g / 255f);
                var Y1 = 1 - (b / 255f);
                // Near-black pixels, with K about 1, skip the division by 1 - K. Y 0 with Cb and
                // Cr 128 gives 0, 0, 0, 0, while Y 255 with Cb and Cr 128 gives 255, 255, 255,
                // 255.
                K = Math.Min(Math.Min(Math.Min(1, C), M), Y1);
                if (Math.Abs(K - 1) < 0.001)
                {
                    Y1 = M = C = 0;
                }
                else
                {
                    C = (C - K) / (1 - K);
                    M = (M - K) / (1 - K);
                    Y1 = (Y1 - K) / (1 - K);
                }

                // Multiplying the rescaled parts by 1 - K undoes the split. Outside the black case
                // the first three bytes are r, g and b clamped, and the fourth is 255 times 1 - K.
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - C) * (1 - K)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - M) * (1 - K)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - Y1) * (1 - K)));
                destinationArgbs[destinationOffset++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - K)));
            }
        }
    }
}
