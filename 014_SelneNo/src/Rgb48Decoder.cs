/*
 * Converts 48-bit RGB TIFF pixels, made of three 16-bit samples, into packed opaque 32-bit ARGB
 * integers. The constructor fixes byte order and per-pixel step, and CopyPixels appends rowWidth
 * pixels to the destination array.
 */
using SelneNo;
using SelneNo.FileFormats.Tiff.Enums;

#pragma warning disable 1591
internal sealed class Rgb48Decoder : PackedPixelReader
{
    private readonly int bytesPerPixel;

    private readonly bool isLittleEndian;

    public Rgb48Decoder(int factor, int samplesPerPixel, int planarConfiguration, Rectangle tileRectangle, TiffByteOrder byteOrder)
        : base(factor, samplesPerPixel, planarConfiguration, tileRectangle)
    {
        this.isLittleEndian = byteOrder == TiffByteOrder.LittleEndian;
        // factor / 8 gives the byte step; for 48 it is 6, matching the six bytes read per pixel.
        this.bytesPerPixel = factor / 8;
    }

    protected override void CopyPixels(object destination, ref int rowsCount, byte[] buffer, int offset, int width, int rowWidth)
    {
        var dst = (int[]) destination;

        int r;
        int g;
        int b;
        var little = this.isLittleEndian;

        // Dividing by 257 maps 0..65535 onto 0..255: 65535 / 257 = 255, and 32896 / 257 = 128
        // exactly.
        float scaleFactor = 1 / 257.0f;

        for (int z = 0; z < rowWidth; z++)
        {
            if (little)
            {
                r = (buffer[offset + 1] << 8) | (buffer[offset + 0]);
                g = (buffer[offset + 3] << 8) | (buffer[offset + 2]);
                b = (buffer[offset + 5] << 8) | (buffer[offset + 4]);
            }
            else
            {
                r = (buffer[offset + 0] << 8) | (buffer[offset + 1]);
                g = (buffer[offset + 2] << 8) | (buffer[offset + 3]);
                b = (buffer[offset + 4] << 8) | (buffer[offset + 5]);
            }

            r = (int) (r * scaleFactor + 0.5f);
            g = (int) (g * scaleFactor + 0.5f);
            b = (int) (b * scaleFactor + 0.5f);

            // The clamps keep float rounding from pushing a channel past 255.
            if (r > 255)
            {
                r = 255;
            }

            if (g > 255)
            {
                g = 255;
            }

            if (b > 255)
            {
                b = 255;
            }

            int color = unchecked((int) (0xff000000 | (r << 16) | (g << 8) | b));
            // rowsCount is a ref write cursor, so the caller sees how far the destination was
            // filled.
            dst[rowsCount++] = color;
            offset += this.bytesPerPixel;
        }
    }
}
