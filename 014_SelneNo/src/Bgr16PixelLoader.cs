/*
 * Converts rows of 16-bit bitmap pixels into opaque 32-bit ARGB integers, using either a 5-5-5 or
 * a 5-6-5 channel layout. The constructor reads the layout once from the header, and
 * ConvertToArgb32 dispatches on it. Both converters share one loop: each row starts at stride
 * times the row index, each pixel is two little-endian bytes, and output pixels are packed
 * contiguously, width per row.
 */
using System;
using SelneNo;

internal sealed class Bgr16PixelLoader : BmpRasterImage
{
    private readonly bool usesRgb565;

    public Bgr16PixelLoader(BmpImageHeader header, StreamContainer stream, LoadOptions loadOptions) :
        base(header, stream, null, loadOptions)
    {
        // Read once here; every later conversion picks its layout from this flag.
        usesRgb565 = header.UsesRgb565Masks();
    }

    public bool GetIsRgb555()
    {
        // Returns the same flag that sends ConvertToArgb32 to the 5-6-5 path.
        return usesRgb565;
    }

    public override void ConvertToArgb32(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        if (!usesRgb565)
        {
            ConvertRgb555(pixels, data, rectangle, stride);
        }
        else
        {
            ConvertRgb565(pixels, data, rectangle, stride);
        }
    }


    private void ConvertRgb555(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        var pixelIndex = 0;
        int width = rectangle.Width;
        {
            int height = rectangle.Height;
            for (int row = 0; row < height; row += 1)
            {
                var offset = stride * row;
                for (int column = 0; column < width; column += 1)
                {
                    // Low byte first; e.g. bytes 0xFF, 0x7F give 0x7FFF, whose three 5-bit fields
                    // are each 31.
                    var value = data[offset++] | data[offset++] << 8;
                    // 8.2258... is 255/31, so a field of 31 becomes 255 and a field of 16 becomes
                    // 132 after rounding.
                    var red = (int)Math.Round(8.225806451612904 * ((value & 31744) >> 10));
                    var green = (int)Math.Round(8.225806451612904 * ((value & 992) >> 5));
                    var blue = (int)Math.Round(8.225806451612904 * (value & 31));
                    // -16777216 is 0xFF000000, which sets alpha to fully opaque.
                    int pixel = -16777216 | red << 16 | green << 8 | blue;
                    pixels[pixelIndex++] = pixel;
                }
            }
        }
    }

    private void ConvertRgb565(int[] pixels, byte[] data, Rectangle rectangle, int stride)
    {
        var pixelIndex = 0;
        int width = rectangle.Width;
        {
            int height = rectangle.Height;
            for (int row = 0; row < height; row += 1)
            {
                var offset = stride * row;
                for (int column = 0; column < width; column += 1)
                {
                    var value = data[offset++] | data[offset++] << 8;
                    var red = (int)Math.Round(8.225806451612904 * ((value & 63488) >> 11));
                    // Green has six bits in this layout, so its scale is 255/63 and a field of 63
                    // maps to 255.
                    var green = (int)Math.Round(4.0476190476190474 * ((value & 2016) >> 5));
                    var blue = (int)Math.Round(8.225806451612904 * (value & 31));
                    var pixel = -16777216 | red << 16 | green << 8 | blue;
                    pixels[pixelIndex++] = pixel;
                }
            }
        }
    }
}
