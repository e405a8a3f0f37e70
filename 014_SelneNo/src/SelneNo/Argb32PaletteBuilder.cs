/*
 * Builds a 256-entry table mapping each byte of packed palette indices to the BGRA bytes of the
 * aeoq pixels it holds, highest bit field first.
 */
namespace SelneNo
{
    internal sealed class Argb32PaletteBuilder : cbo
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
                    // Parsed as (value >> (8 - (pixel + 1) * acku)) & aeor: with acku 4 and aeor
                    // 15, byte 0xA5 yields index 10 for the first pixel and 5 for the second.
                    int paletteIndex = value >> 8 - (pixel + 1) * this.acku & this.aeor;
                    int color = palette[paletteIndex];
                    byte alpha = (byte) (color >> 24);
                    byte red = (byte) (color >> 16);
                    byte green = (byte) (color >> 8);
                    byte blue = (byte) color;
                    table[value][index++] = blue;
                    table[value][index++] = green;
                    table[value][index++] = red;
                    table[value][index++] = alpha;
                }
            }
            return table;
        }
    }
}
