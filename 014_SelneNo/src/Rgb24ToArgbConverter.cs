/*
 * Converts pixels of three YCbCr bytes into opaque 32-bit ARGB ints through the inherited lookup
 * table. It steps through the source by bitsPerPixel / 8 bytes, so any bytes beyond the third are
 * skipped.
 */
using SelneNo;

internal sealed class Rgb24ToArgbConverter : YCbCrLookupTableBase {
    private readonly int bytesPerPixel;

    public Rgb24ToArgbConverter(int bitsPerPixel, int width, int height, Rectangle area, TiffOptionsSnapshot options) : base(bitsPerPixel, width, height, area, options) {
        this.bytesPerPixel = bitsPerPixel / 8;
    }

    protected override void WritePixels(object destination, ref int index, byte[] source, int offset, int length, int count) {
        int[] pixels = ((int[])destination);
        int i;
        for (i = 0; i < count; ++i) {
            byte y = source[offset];
            byte cb = source[offset + 1];
            byte cr = source[offset + 2];
            // The table holds 256-entry blocks, one per channel term. Each channel sums its terms,
            // since the shift binds after the additions, then drops 16 fractional bits, so a sum
            // of 200 << 16 yields 200.
            int red = lookupTable[y] + lookupTable[cr + 768] >> 16;
            int green = lookupTable[y + 256] + lookupTable[cb + 1024] + lookupTable[cr + 1280] >> 16;
            int blue = lookupTable[y + 512] + lookupTable[cb + 1536] >> 16;
            // Clamping stops out-of-range sums from spilling into neighbouring channels when
            // packed.
            if (red < 0) {
                red = 0;
            }
            else {
                if (red > 255) {
                    red = 255;
                }
            }

            if (green < 0) {
                green = 0;
            }
            else {
                if (green > 255) {
                    green = 255;
                }
            }

            if (blue < 0) {
                blue = 0;
            }
            else {
                if (blue > 255) {
                    blue = 255;
                }
            }

            red <<= 16;
            green <<= 8;
            int color = unchecked((int)0xFF000000) | red | green | blue;
            pixels[index++] = color;
            offset += this.bytesPerPixel;
        }
    }
}
