using System;

/// <summary>
/// 15bpp RGB555 and 16bpp RGB565 format converter to four component CMYK based values.
/// </summary>
internal sealed class Rgb16ToCmykConverter : Rgb16ConverterBase
{
    /// <summary>
    /// Converts RGB555 pixels.
    /// </summary>
    /// <param name="data">Pixel to convert.</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination processed pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ReadRgb555Pixels(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            double black;

            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = 0;
            for (int j = 0; j < width; j++, i += 2)
            {
                int pixelValue = data[p + i] | data[p + i + 1] << 8;
                // 255/31 ≈ 8.2258 scales 5-bit channels to 0..255, and + 0.5 rounds; for example,
                // 31 gives 255.
                byte r = (byte)(8.225806451612904 * ((pixelValue & 0x7C00) >> 10) + 0.5);
                byte g = (byte)(8.225806451612904 * ((pixelValue & 0x03E0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904 * (pixelValue & 0x001F) + 0.5);

                // Pure black is written as four zero bytes and returns early. This avoids dividing
                // by 1 - black when black is 1.
                if (b == 0 && g == 0 && r == 0)
                {
                    dest[x++] = 0;
                    dest[x++] = 0;
                    dest[x++] = 0;
                    dest[x++] = 0;
                    continue;
                }

                // Pure white writes 0xFF in all four bytes, not the computed value.
                if (b == 0xFF && g == 0xFF && r == 0xFF)
                {
                    dest[x++] = 0xFF;
                    dest[x++] = 0xFF;
                    dest[x++] = 0xFF;
                    dest[x++] = 0xFF;
                    continue;
                }

                // c is taken from blue and yc from red, which is the reverse of the channel names.
                double c = 1.0 - (double)b / 255.0;
                double m = 1.0 - (double)g / 255.0;
                double yc = 1.0 - (double)r / 255.0;
                black = Math.Min(Math.Min(Math.Min(1.0, yc), m), c);
                yc = (yc - black) / (1.0 - black);
                m = (m - black) / (1.0 - black);
                c = (c - black) / (1.0 - black);
                // The stored bytes are 255·(1 - component)·(1 - K), clamped to 0..255. The fourth
                // byte is 255·(1 - K).
                byte white = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yc) * (1.0 - black)));
                byte s = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - m) * (1.0 - black)));
                byte v = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - c) * (1.0 - black)));
                byte a = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - black)));

                dest[x++] = white;
                dest[x++] = s;
                dest[x++] = v;
                dest[x++] = a;
            }
        }
    }

    /// <summary>
    /// Converts RGB565 pixels.
    /// </summary>
    /// <param name="data">Pixel to convert.</param>
    /// <param name="sourceOffset">Start source data byte offset.</param>
    /// <param name="startColumn">Position of byte to extract. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="width">Length of data to process. Meaningful only with BitsPerPixel smaller than 8.</param>
    /// <param name="height">Count of lines to process.</param>
    /// <param name="dest">Destination processed pixel array.</param>
    /// <param name="destOffset">Start destination data byte offset.</param>
    /// <param name="destStride">Offset to the next horizontal line in destination.</param>
    protected override void ReadRgb565Pixels(byte[] data, int sourceOffset, int startColumn, int width, int height, byte[] dest, int destOffset, int destStride)
    {
        for (int y = 0; y < height; y++)
        {
            double black;

            int p = sourceOffset + ckbn * y;
            int x = y * destStride + destOffset;
            int i = 0;
            for (int j = 0; j < width; j++, i += 2)
            {
                int pixelValue = data[p + i] | data[p + i + 1] << 8;
                byte r = (byte)(8.225806451612904 * ((pixelValue & 0xF800) >> 11) + 0.5);
                // The green channel has 6 bits, so it is scaled by 255/63 ≈ 4.0476.
                byte g = (byte)(4.0476190476190474 * ((pixelValue & 0x07E0) >> 5) + 0.5);
                byte b = (byte)(8.225806451612904 * (pixelValue & 0x001F) + 0.5);

                if (b == 0 && g == 0 && r == 0)
                {
                    dest[x++] = 0;
                    dest[x++] = 0;
                    dest[x++] = 0;
                    dest[x++] = 0;
                    continue;
                }

                if (b == 0xFF && g == 0xFF && r == 0xFF)
                {
                    dest[x++] = 0xFF;
                    dest[x++] = 0xFF;
                    dest[x++] = 0xFF;
                    dest[x++] = 0xFF;
                    continue;
                }

                double c = 1.0 - (double)b / 255.0;
                double m = 1.0 - (double)g / 255.0;
                double yc = 1.0 - (double)r / 255.0;
                black = Math.Min(Math.Min(Math.Min(1.0, yc), m), c);
                yc = (yc - black) / (1.0 - black);
                m = (m - black) / (1.0 - black);
                c = (c - black) / (1.0 - black);
                byte white = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - yc) * (1.0 - black)));
                byte s = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - m) * (1.0 - black)));
                byte v = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - c) * (1.0 - black)));
                byte a = (byte)Math.Max(0.0, Math.Min(255.0, 255.0 * (1.0 - black)));

                dest[x++] = white;
                dest[x++] = s;
                dest[x++] = v;
                dest[x++] = a;
            }
        }
    }
}
