/*
 * Precomputes, for each of the 256 possible byte values, the gray bytes of every pixel packed into
 * that byte. Each of the cuch pixels is cut out with a shift and the mask cuci, then looked up in
 * the palette. Its color is weighted into gray and written three times.
 */
namespace SelneNo
{
    /// <summary>
    /// Builds a lookup table that unpacks indexed pixel bytes into gray RGB triplets.
    /// </summary>    
    internal sealed class IndexedGrayscaleUnpacker : PaletteBuilderBase
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="IndexedGrayscaleUnpacker"/> class.
        /// </summary>
        public IndexedGrayscaleUnpacker()
        {
        }

        protected override byte[][] ConvertPalette(int[] palette)
        {
            int byteValue, position;
            byte[][] table = new byte[256][];
            int pixel;
            byte gray;
            var entrySize = cucf * cuch;
            for (byteValue = 0; byteValue < 256; byteValue++)
            {
                table[byteValue] = new byte[entrySize];
                position = 0;
                for (pixel = 0; pixel < cuch; pixel++)
                {
                    // Pixels are taken from the high bits down, so with targetBitsPerPixel 4,
                    // pixel 0 shifts by 4 and pixel 1 by 0.
                    var index = ((byteValue >> (8 - (pixel + 1) * targetBitsPerPixel)) & cuci);
                    var color = palette[index];
                    // Palette entries hold red in bits 16–23, green in bits 8–15 and blue in bits
                    // 0–7. Any higher bits are dropped by the byte casts.
                    byte red = (byte)(color >> 16);
                    byte green = (byte)(color >> 8);
                    byte blue = (byte)color;
                    gray = (byte)(red * 0.2126 + green * 0.7152 + blue * 0.0722);
                    table[byteValue][position++] = gray;
                    table[byteValue][position++] = gray;
                    table[byteValue][position++] = gray;
                }
            }

            return table;
        }
    }
}
