/*
 * Converts rows of 4-byte pixels into one 32-bit float per pixel, holding a weighted sum of the
 * first three bytes and skipping the fourth.
 */
using System;
using System.Text;
using System.Drawing.Drawing2D;

internal sealed class GrayscaleFloatConverter : PixelConverterBase
{
    public GrayscaleFloatConverter()
    {
    }
    protected override void ConvertRow(byte[] bytes, int sourceOffset, int sourceStride, int width, int height, byte[] val, int valPtr, int stride)
    {
        int row = 0;
        while (row < height)
        {
            // Source rows advance by the inherited rowStride, and output rows advance by stride.
            int rowStart = sourceOffset + this.rowStride * row;
            int target = row * stride + valPtr;
            int position = rowStart;
            for (int i = 0; i < width; i++)
            {
                byte b = bytes[position++];
                byte b2 = bytes[position++];
                byte b3 = bytes[position++];
                position++;
                // The third byte weighs 0.2126, the second 0.7152 and the first 0.0722, so a pixel
                // of 0, 255, 0 gives about 182.4.
                float value = 0.2126f * (float)b3 + 0.7152f * (float)b2 + 0.0722f * (float)b;
                // The float's bytes are copied in BitConverter's machine order.
                byte[] array = BitConverter.GetBytes(value);
                System.Buffer.BlockCopy(array, 0, val, target, array.Length);
                target += array.Length;
            }
            row++;
        }
    }
}
