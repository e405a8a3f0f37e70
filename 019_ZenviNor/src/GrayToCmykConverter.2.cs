using System;

internal sealed class GrayToCmykConverter : PixelConverterBase
{
    protected override void ConvertRows(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] destination, int destinationOffset, int destinationStride)
    {
        int k2 = 0;
        for (int j = 0; j < rowCount; j++)
        {
            int num = sourceOffset + elck * j;
            // Each pixel writes four bytes in the order C, M, Y, K, so k2 advances by 4 per pixel.
            k2 = j * destinationStride + destinationOffset;
            for (int n = 0; n < width; n++)
            {
                int num2 = n + num;
                byte d = source[num2];
                double num3 = 1.0 - d / 255.0;
                double num4 = 1.0 - d / 255.0;
                double num5 = 1.0 - d / 255.0;
                double num6 = Math.Min(Math.Min(Math.Min(1.0, num4), num5), num3);
                // Only d = 0 reaches this branch (1 gives 0.996, outside 0.001). It keeps the
                // divisions below from dividing by zero when the minimum is 1.
                if (Math.Abs(num6 - 1.0) < 0.001)
                {
                    num3 = (num4 = (num5 = 0.0));
                }
                else
                {
                    // All three channels equal num6, so cyan, magenta and yellow always come out
                    // 0. For example, d = 128 gives (0.498 - 0.498) / 0.502 = 0.
                    num4 = (num4 - num6) / (1.0 - num6);
                    num5 = (num5 - num6) / (1.0 - num6);
                    num3 = (num3 - num6) / (1.0 - num6);
                }
                destination[k2++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num4));
                destination[k2++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num5));
                destination[k2++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num3));
                destination[k2++] = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * num6));
            }
        }
    }
}
