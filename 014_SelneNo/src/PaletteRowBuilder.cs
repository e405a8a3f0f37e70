/// <summary>
/// Builds a 256-row table that expands every possible byte of packed palette indices into
/// frameDimension pixels. Each pixel is written as four bytes in red, green, blue, alpha order,
/// taken from the ARGB palette entry.
/// </summary>
internal sealed class PaletteRowBuilder : PaletteBuilderBase
{
    public PaletteRowBuilder()
    {
    }

    protected override byte[][] BuildPaletteRows(int[] pixelIndexPalette)
    {
        var returnedPalette = new byte[256][];

        int width = this.frameSize * this.frameDimension;
        for (int i = 0; i < 256; i++)
        {
            returnedPalette[i] = new byte[width];
            var currentIndex = 0;
            for (var j = 0; j < this.frameDimension; j++)
            {
                // Pixels are read from the high bits down: with 2-bit indices and mask 3, byte
                // 0xE4 yields indices 3, 2, 1 and 0.
                var tmpIndex = (i >> (8 - ((j + 1) * this.targetBitsPerPixel))) & this.mask;
                var tmpColor = pixelIndexPalette[tmpIndex];
                var a = (byte)((tmpColor >> 24));
                var r = (byte)((tmpColor >> 16));
                var g = (byte)((tmpColor >> 8));
                var b = (byte)(tmpColor);

                returnedPalette[i][currentIndex++] = r;
                returnedPalette[i][currentIndex++] = g;
                returnedPalette[i][currentIndex++] = b;
                returnedPalette[i][currentIndex++] = a;
            }
        }

        return returnedPalette;
    }
}
