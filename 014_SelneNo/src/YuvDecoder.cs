/*
 * Turns YUV samples into opaque 32-bit ARGB pixels on top of a YCbCr converter base. All three
 * overrides work through the same color transform: StartRow and PrepareRun set up its row and run
 * state, and CopyPixels takes three components per pixel from it.
 */
using SelneNo;

internal sealed class YuvDecoder : YCbCrConverter2
{
    private readonly ColorTransform colorTransform;

    public YuvDecoder(int width, int height, int bitsPerSample, Rectangle bounds, TiffOptionsSnapshot options, ColorTransform colorTransform)
        : base(width, height, bitsPerSample, bounds, options)
    {
        this.colorTransform = colorTransform;
    }

    protected override void CopyPixels(object destination, ref int index, byte[] data, int offset, int rowIndex, int count)
    {
        var pixels = (int[])destination;
        var table = conversionTable;
        for (var i = 0; i < count; i++)
        {
            // Offset is passed by reference, so the transform can move it forward through data.
            var components = colorTransform.Transform(data, ref offset);
            var y = components[0];
            var u = components[1];
            var v = components[2];

            // Convert YUV to RGB using the lookup table
            var r = table[y] + table[v + 768] >> 16;
            var g = table[y + 256] + table[u + 1024] + table[v + 1280] >> 16;
            var b = table[y + 512] + table[u + 1536] >> 16;

            // Chroma terms can push a channel below 0 or above 255, so each channel is clamped
            // before packing.
            if (r < 0)
            {
                r = 0;
            }
            else if (r > 255)
            {
                r = 255;
            }

            if (g < 0)
            {
                g = 0;
            }
            else if (g > 255)
            {
                g = 255;
            }

            if (b < 0)
            {
                b = 0;
            }
            else if (b > 255)
            {
                b = 255;
            }

            // Alpha is forced to 0xFF, and red, green and blue fill bits 16–23, 8–15 and 0–7.
            pixels[index++] = unchecked((int)0xFF000000) | (r << 16) | (g << 8) | b;
        }
    }

    protected override void OnNewRow()
    {
        colorTransform.StartRow();
    }

    protected override void OnPixelRun(byte[] data, int offset, int length, int position)
    {
        colorTransform.PrepareRun(data, offset, length, position);
    }
}
