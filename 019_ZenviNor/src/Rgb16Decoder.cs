/*
 * Decodes 16-bit little-endian bitmap pixels into opaque 32-bit ARGB integers. The 5-6-5 or 5-5-5
 * channel layout is chosen once, from the header's masks.
 */
using System;

internal sealed class Rgb16Decoder : BitmapRenderer
{
    private readonly bool useRgb565;

    public Rgb16Decoder(BmpImageHeader header, ZenviNor.StreamContainer stream, EntityAppearance appearance)
        : base(header, stream, null, appearance)
    {
        useRgb565 = header.HasRgb565Masks();
    }

    public bool GetUseRgb565()
    {
        return useRgb565;
    }

    /// <summary>
    /// Uses the layout fixed at construction. pixels receives rect.Width × rect.Height values
    /// packed row after row with no gaps. Rows in data start stride bytes apart, with two bytes per
    /// pixel.
    /// </summary>
    public override void __n79bafe6f645ec60b09ddf84a(int[] pixels, byte[] data, ZenviNor.Rectangle rect, int stride)
    {
        if (!useRgb565)
        {
            DecodeRgb555(pixels, data, rect, stride);
            return;
        }
        DecodeRgb565(pixels, data, rect, stride);
    }

    private void DecodeRgb555(int[] pixels, byte[] data, ZenviNor.Rectangle rect, int stride)
    {
        int index = 0;
        int width = rect.Width;
        int height = rect.Height;
        for (int y = 0; y < height; y++)
        {
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                // The low byte comes first. In the 5-5-5 layout the top bit is ignored.
                int value = data[offset++] | data[offset++] << 8;
                // 8.2258… is 255/31, which stretches a 5-bit channel to 0–255: 31 gives 255, and
                // 16 gives round(131.6) = 132.
                int red = (int)Math.Round(8.225806451612904 * ((value & 0x7C00) >> 10));
                int green = (int)Math.Round(8.225806451612904 * ((value & 0x3E0) >> 5));
                int blue = (int)Math.Round(8.225806451612904 * (value & 0x1F));
                // -16777216 is 0xFF000000, so every pixel gets full alpha.
                pixels[index++] = -16777216 | red << 16 | green << 8 | blue;
            }
        }
    }

    private void DecodeRgb565(int[] pixels, byte[] data, ZenviNor.Rectangle rect, int stride)
    {
        int index = 0;
        int width = rect.Width;
        int height = rect.Height;
        for (int y = 0; y < height; y++)
        {
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                int value = data[offset++] | data[offset++] << 8;
                int red = (int)Math.Round(8.225806451612904 * ((value & 0xF800) >> 11));
                // Green has 6 bits here, so its scale is 255/63 and 63 gives 255.
                int green = (int)Math.Round(4.0476190476190474 * ((value & 0x7E0) >> 5));
                int blue = (int)Math.Round(8.225806451612904 * (value & 0x1F));
                pixels[index++] = -16777216 | red << 16 | green << 8 | blue;
            }
        }
    }
}
