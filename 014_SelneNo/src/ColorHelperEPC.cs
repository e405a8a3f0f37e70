/*
 * Holds three row converters that share one row layout: each input row starts at byteOffset plus
 * row times bytesPerRow, and each output row at graphicsOffset plus row times byteCountToCopy. The
 * first turns four-byte CMYK pixels into gray plus an opaque alpha byte. The second turns
 * four-byte pixels into gray plus the fourth byte as alpha. The third widens one-byte gray into
 * four equal bytes.
 */
using System;

internal sealed class CmykToGrayConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;
            int pos = offset;

            for (col = 0; col < width; col++)
            {
                double B = 1 - (bytes[pos++] / (double)255);
                double M = 1 - (bytes[pos++] / (double)255);
                double Y = 1 - (bytes[pos++] / (double)255);
                double K = 1 - (bytes[pos++] / (double)255);

                // As in the RGB conversion, each channel equals its input byte times the fourth
                // byte over 255. Gray then uses the weights 0.2126, 0.7152 and 0.0722 and is
                // truncated by the byte cast.
                double R = Math.Max(0, Math.Min(255, 255 * (1 - B) * (1 - K)));
                double G = Math.Max(0, Math.Min(255, 255 * (1 - M) * (1 - K)));
                double b = Math.Max(0, Math.Min(255, 255 * (1 - Y) * (1 - K)));
                pixels[pixel++] = (byte)((0.2126 * R) + (0.7152 * G) + (0.0722 * b));
                pixels[pixel++] = 255;
            }
        }
    }
}

internal sealed class RgbaToGrayAlphaConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;
            int pos = offset;

            for (col = 0; col < width; col++)
            {
                byte B = bytes[pos++];
                byte M = bytes[pos++];
                byte Y = bytes[pos++];
                byte K = bytes[pos++];
                // The first input byte gets the smallest weight and the third gets the 0.2126
                // weight, so bytes 0,0,255 give gray 54.
                pixels[pixel++] = (byte)((0.2126 * Y) + (0.7152 * M) + (0.0722 * B));
                pixels[pixel++] = K;
            }
        }
    }
}

internal sealed class GrayToRgbaConverter : RowConverterBase
{
    protected override void ConvertRows(byte[] bytes, int byteOffset, int columnCountToRead, int width, int height, byte[] pixels, int graphicsOffset, int byteCountToCopy)
    {
        int row;
        for (row = 0; row < height; row++)
        {
            int offset = byteOffset + (row * bytesPerRow);
            int pixel = (row * byteCountToCopy) + graphicsOffset;
            int col;

            for (col = 0; col < width; col++)
            {
                int index = col + offset;
                // Input holds one byte per pixel, so col indexes it directly, and all four output
                // bytes, the fourth included, receive that value.
                byte value = bytes[index];
                pixels[pixel++] = value;
                pixels[pixel++] = value;
                pixels[pixel++] = value;
                pixels[pixel++] = value;
            }
        }
    }
}
