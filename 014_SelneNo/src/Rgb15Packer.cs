/*
 * Packs ARGB ints into 2-byte 5-5-5 pixels, reading the source row by row and starting each output
 * row at its stride.
 */
using SelneNo;

internal sealed class Rgb15Packer : PackedPaletteCodec
{
    protected override void PackRow(byte[] pix, int[] data, Rectangle rectangle, PixelHeader colorFormat)
    {
        var w = rectangle.Width;
        var h = rectangle.Height;
        int i, j, k, l, val;
        l = 0;
        for (i = 0; i < h; i++)
        {
            k = colorFormat.Stride * i;

            for (j = 0; j < w; j++)
            {
                var color = data[l++];
                double r = (color & 0xff);
                double g = ((color >> 8) & 0xff);
                double b = ((color >> 16) & 0xff);
                // Each byte is scaled to 0-31 with rounding, e.g. 128/8.226+0.5 gives 16. Byte 0
                // feeds bits 0-4, byte 1 bits 5-9 and byte 2 bits 10-14.
                val = 0x1f & (int)((r / (255.0 / 31)) + 0.5) |
                    ((0x1f & (int)((g / (255.0 / 31)) + 0.5)) << 5) |
                    ((0x1f & (int)((b / (255.0 / 31)) + 0.5)) << 10);

                // Pack image 555
                pix[k++] = (byte)val;
                // The low byte is written first.
                pix[k++] = (byte)((val & 0xff00) >> 8);
            }
        }
    }
}
