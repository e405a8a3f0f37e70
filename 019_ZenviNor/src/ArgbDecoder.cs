/*
 * Un-premultiplies 8-bit color samples by their alpha and packs each pixel into an int with alpha
 * in the top byte, then red, green and blue. WritePixels fills the int[] destination from a
 * running index passed by ref and moves bytesPerPixel bytes through the source for each of count
 * pixels.
 */
using System.Collections.Generic;
using ZenviNor;

/// <summary>
/// Converts premultiplied 8-bit samples with alpha into packed ARGB pixels.
/// </summary>
internal class ArgbDecoder : RasterBitWriter
{
    protected readonly int bytesPerPixel;

    public ArgbDecoder(int bitsPerPixel, int width, int height, Rectangle bounds)
        : base(bitsPerPixel, width, height, bounds)
    {
        bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WritePixels(object destination, ref int index, IList<byte> data, int offset, int row, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            // Alpha is the fourth byte of each pixel, and a zero alpha gives an all-zero
            // transparent pixel without dividing by it.
            byte alpha = data[offset + 3];
            if (alpha == 0)
            {
                pixels[index++] = 0;
            }
            else
            {
                // Example: alpha 128 and red 64 give 255 / 128 * 64 + 0.5 = 128. A sample above
                // its alpha overshoots, such as red 200 at alpha 100 giving 510, hence the clamps
                // to 255.
                double factor = 255d / alpha;
                int red = (int)(data[offset] * factor + 0.5);
                int green = (int)(data[offset + 1] * factor + 0.5);
                int blue = (int)(data[offset + 2] * factor + 0.5);
                if (red > 255)
                {
                    red = 255;
                }

                if (green > 255)
                {
                    green = 255;
                }

                if (blue > 255)
                {
                    blue = 255;
                }

                pixels[index++] = alpha << 24 | red << 16 | green << 8 | blue;
            }

            offset += bytesPerPixel;
        }
    }
}
