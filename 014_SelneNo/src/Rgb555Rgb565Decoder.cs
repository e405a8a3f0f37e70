/*
 * Converts 16-bit bitmap pixels into opaque 32-bit ARGB values. The constructor stores whether the
 * bitmap has RGB565 masks, and FillArgb32Pixels uses that flag to pick the 565 or 555 loop on
 * every call. Both loops read rows of little-endian pixel pairs, scale each channel to 0–255, and
 * pack the channels with alpha fixed at 255.
 */
using System;
using SelneNo;

internal sealed class Rgb555Rgb565Decoder : BmpImageLoaderBase
{
    /// <summary>
    /// Scaling a 5-bit value by 255/31 and rounding maps 0 to 0, 16 to 132 (from 131.6) and 31 to
    /// 255; 6-bit green uses 255/63 instead.
    /// </summary>
    private const double FiveBitScale = 255.0 / 31.0;

    private const double SixBitScale = 255.0 / 63.0;

    private readonly bool is565;

    public Rgb555Rgb565Decoder(BitmapFile bitmap, StreamContainer stream, LoadOptions loadOptions)
        : base(bitmap, stream, null, loadOptions)
    {
        this.is565 = bitmap.HasRgb565Masks();
    }

    public bool Is565
    {
        get { return this.is565; }
    }

    public override void FillArgb32Pixels(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        if (!this.is565)
        {
            this.FillFrom555(pixels, data, rectangle, stride);
            return;
        }

        this.FillFrom565(pixels, data, rectangle, stride);
    }

    private void FillFrom555(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        int pixelIndex = 0;
        int width = rectangle.Width;
        int height = rectangle.Height;
        for (int y = 0; y < height; y++)
        {
            // Each row starts stride bytes after the previous one, so any row padding is skipped,
            // while output pixels are packed with no gaps.
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                // The low byte comes first. Bit 15 is masked away, which leaves five bits each for
                // red, green and blue.
                int value = data[offset++] | data[offset++] << 8;
                int red = (int)Math.Round(FiveBitScale * ((value & 0x7C00) >> 10));
                int green = (int)Math.Round(FiveBitScale * ((value & 0x03E0) >> 5));
                int blue = (int)Math.Round(FiveBitScale * (value & 0x001F));
                pixels[pixelIndex++] = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
            }
        }
    }

    private void FillFrom565(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        int pixelIndex = 0;
        int width = rectangle.Width;
        int height = rectangle.Height;
        for (int y = 0; y < height; y++)
        {
            int offset = stride * y;
            for (int x = 0; x < width; x++)
            {
                int value = data[offset++] | data[offset++] << 8;
                // In 565, red takes the top five bits and green six, so 0xFFFF becomes 0xFFFFFFFF.
                int red = (int)Math.Round(FiveBitScale * ((value & 0xF800) >> 11));
                int green = (int)Math.Round(SixBitScale * ((value & 0x07E0) >> 5));
                int blue = (int)Math.Round(FiveBitScale * (value & 0x001F));
                pixels[pixelIndex++] = unchecked((int)0xFF000000) | red << 16 | green << 8 | blue;
            }
        }
    }
}
