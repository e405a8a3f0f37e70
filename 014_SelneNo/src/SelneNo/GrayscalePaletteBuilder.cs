/*
 * Builds a 256-entry table mapping each byte of packed palette indices to gray bytes for the aeoq
 * pixels it holds, highest bit field first; each palette color's red, green and blue are weighted
 * into one gray that is written three times.
 */
namespace SelneNo
{
    internal sealed class GrayscalePaletteBuilder : cbo
    {
        protected override byte[][] BuildPalette(int[] palette)
        {
            byte[][] table = new byte[256][];
            int entrySize = this.aeoo * this.aeoq;
            for (int value = 0; value < 256; ++value)
            {
                table[value] = new byte[entrySize];
                int index = 0;
                for (int pixel = 0; pixel < this.aeoq; ++pixel)
                {
                    // Parsed as (value >> (8 - (pixel + 1) * acku)) & aeor; the palette color's
                    // alpha byte is ignored.
                    int paletteIndex = value >> 8 - (pixel + 1) * this.acku & this.aeor;
                    int color = palette[paletteIndex];
                    byte red = (byte) (color >> 16);
                    byte green = (byte) (color >> 8);
                    byte blue = (byte) color;
                    byte gray = (byte) (0.2126 * red + 0.7152 * green + 0.0722 * blue);
                    table[value][index++] = gray;
                    table[value][index++] = gray;
                    table[value][index++] = gray;
                }
            }
            return table;
        }
    }
}
