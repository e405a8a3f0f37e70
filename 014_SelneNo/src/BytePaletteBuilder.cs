/// <summary>
/// Precomputes, for each byte value 0 to 255, the 16-bit colours of the palette entries its bit
/// fields select, so a source byte expands by one lookup. Each palette int is split into its
/// 0xFF0000, 0xFF00 and 0xFF parts, each part is scaled to 0–31, and the results are packed with
/// the last part lowest, low byte first.
/// </summary>
internal sealed class BytePaletteBuilder : PaletteBuilderBase
{
    protected override byte[][] BuildPaletteLookup(int[] palette)
    {
        const int quantizedValuesCount = 0x100;
        int bytesCount = this.tzb * this.tzd;
        byte[][] destination = new byte[quantizedValuesCount][];
        int y;
        for (y = 0; y < quantizedValuesCount; y++)
            destination[y] = new byte[bytesCount];

        for (y = 0; y < quantizedValuesCount; y++)
        {
            int offset = 0;
            for (int x = 0, shiftedNumber, index; x < this.tzd; x++)
            {
                // Fields are taken from the high end of y. With bjjk 4, x 0 shifts right by 4 and
                // x 1 shifts by 0.
                shiftedNumber = (y >> 8 - ((x + 1) * this.bjjk)) & this.tze;
                index = palette[shiftedNumber];
                int r = (index & 0xff0000) >> 16;
                int g = (index & 0xff00) >> 8;
                int b = (index & 0xff);
                int newIndex = (31 & (int)((double)b / 8.225806451612904d + 0.5)) | ((31 & (int)((double)g / 8.225806451612904d + 0.5)) << 5) | ((31 & (int)((double)r / 8.225806451612904d + 0.5)) << 10);

                destination[y][offset++] = (byte)(newIndex);
                destination[y][offset++] = (byte)((newIndex & 0xFF00) >> 8);
            }
        }

        return destination;
    }
}
