/*
 * Converts three-byte YCbCr pixels to four output bytes by way of RGB and CMYK. Each color channel
 * is written as 255 times (1-C)(1-K), and the last byte as 255 times (1-K).
 */
using System;

internal sealed class YcckToCmykConverter : CmykConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        float K;
        int row, pointer;
        for (int y = 0; y < height; y++)
        {
            pointer = byteOffset + (bytesPerRow * y);
            row = graphicsOffset + (byteCountToCopy * y);
            float C, M, Y;
            for (int x = 0; x < width; x++)
            {
                short luma = bytes[pointer++];
                short Pb = bytes[pointer++];
                short Pr = bytes[pointer++];
                // Subtracting 128 centers the chroma bytes. The results can fall outside 0 to 255
                // and are clamped only when written.
                float red = (float)(luma + (1.402 * (Pr - 128)));
                float green = (float)(luma - (0.34414 * (Pb - 128)) - (0.71414 * (Pr - 128)));
                float blue = (float)(luma + (1.772 * (Pb - 128)));
                C = 1 - (red / 255);
                M = 1 - (green / 255);
                Y = 1 - (blue / 255);
                K = Math.Min(Math.Min(Math.Min(1, C), M), Y);

                // Luma 0 with neutral chroma gives K=1, which is written as 0,0,0,0 rather than
                // dividing by 1-K=0. Luma 255 gives 255 in every byte.
                if (Math.Abs(K - 1) < 0.001)
                {
                    Y = C = M = 0;
                }
                else
                {
                    C = (C - K) / (1 - K);
                    M = (M - K) / (1 - K);
                    Y = (Y - K) / (1 - K);
                }

                pixels[row++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - C) * (1 - K)));
                pixels[row++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - M) * (1 - K)));
                pixels[row++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - Y) * (1 - K)));
                pixels[row++] = (byte)Math.Max(0, Math.Min(255, 255 * (1 - K)));
            }
        }

    }
}
