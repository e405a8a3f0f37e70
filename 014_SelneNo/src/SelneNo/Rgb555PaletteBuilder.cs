/*
 * Builds a 256-entry table mapping each byte of packed palette indices to two-byte 5-5-5 colors
 * for the aeoq pixels it holds, highest bit field first; blue goes to bits 0-4, green to 5-9 and
 * red to 10-14, and alpha is ignored.
 */
namespace SelneNo
{
    internal sealed class Rgb555PaletteBuilder : cbo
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
                    int paletteIndex = value >> 8 - (pixel + 1) * this.acku & this.aeor;
                    int color = palette[paletteIndex];
                    int red = color >> 16 & (int) byte.MaxValue;
                    int green = color >> 8 & (int) byte.MaxValue;
                    int blue = color & (int) byte.MaxValue;
                    // Dividing by 8.2258... and rounding maps 0..255 onto 0..31; red 255, green
                    // 128, blue 0 packs to 0x7E00, stored low byte first.
                    int packed = 31 & (int) (blue / 8.225806451612904 + 0.5) | (31 & (int) (green / 8.225806451612904 + 0.5)) << 5 | (31 & (int) (red / 8.225806451612904 + 0.5)) << 10;
                    table[value][index++] = (byte) packed;
                    table[value][index++] = (byte) ((packed & 65280) >> 8);
                }
            }
            return table;
        }
    }
}
