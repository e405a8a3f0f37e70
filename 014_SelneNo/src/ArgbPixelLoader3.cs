/// <summary>
/// Reads packed source pixels into 32-bit ARGB integers. Each of the red, green and blue bytes is
/// divided by alpha/255, and the result is clamped to 255.
/// </summary>
internal class ArgbPixelLoader3 : PackedPixelReader
{
    protected readonly int bytesPerPixel;

    public ArgbPixelLoader3(int bitsPerPixel, int width, int height, SelneNo.Rectangle bounds)
        : base(bitsPerPixel, width, height, bounds)
    {
        // Integer division gives the source step in bytes: 32 bits gives 4, and bits beyond whole
        // bytes are dropped.
        bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void CopyPixels(object destination, ref int index, byte[] source, int offset, int unused, int count)
    {
        var array = (int[])destination;
        for (var i = 0; i < count; i++)
        {
            // Source bytes are read as red, green, blue, alpha at offsets 0 to 3 of each pixel.
            var alpha = source[offset + 3];
            // A fully transparent pixel becomes 0, which also avoids dividing by zero below.
            if (alpha == 0)
            {
                array[index++] = 0;
            }
            else
            {
                // Example: alpha 128 and red 64 give 64 × 1.992 + 0.5 = 128. A channel larger than
                // alpha would pass 255, so it is clamped.
                var scale = 255f / alpha;
                var red = (int)(source[offset] * scale + 0.5f);
                var green = (int)(source[offset + 1] * scale + 0.5f);
                var blue = (int)(source[offset + 2] * scale + 0.5f);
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

                // An alpha of 128 or more sets the sign bit, which still gives the intended ARGB
                // bit pattern.
                var value = (alpha << 24) | (red << 16) | (green << 8) | blue;
                array[index++] = value;
            }

            offset += bytesPerPixel;
        }
    }
}
