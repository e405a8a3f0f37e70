/*
 * Converts rows of four-byte pixels into four-byte CMYK pixels. The first three input bytes are
 * read as red, green and blue, and the fourth is skipped. Each output pixel is written as cyan,
 * magenta, yellow and black in the range 0 to 255. Input rows start bytesPerRow apart from
 * byteOffset, and output rows start byteCountToCopy apart from graphicsOffset.
 */
using System;

internal sealed class CmykSeparator : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        double K;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;
            int pos = offset;

            for (col = 0; col < width; col++)
            {
                byte R = bytes[pos++];
                byte G = bytes[pos++];
                byte B = bytes[pos++];
                pos++;

                double C = 1 - (R / 255.0);
                double M = 1 - (G / 255.0);
                double Y = 1 - (B / 255.0);
                K = Math.Min(Math.Min(Math.Min(1, C), M), Y);

                // Pure black (R=G=B=0 gives C=M=Y=K=1) would divide by zero in 1-K below, so it is
                // written as 0,0,0,255 instead.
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

                pixels[pixel++] = (byte)Math.Max(0, Math.Min(255, 255 * C));
                pixels[pixel++] = (byte)Math.Max(0, Math.Min(255, 255 * M));
                pixels[pixel++] = (byte)Math.Max(0, Math.Min(255, 255 * Y));
                pixels[pixel++] = (byte)Math.Max(0, Math.Min(255, 255 * K));
            }
        }
    }
}
