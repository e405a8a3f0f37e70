/// <summary>
/// Builds a 256-entry table that expands every possible source byte into its packed pixels. Each
/// pixel is written as four bytes, blue, green, red, alpha, taken from the ARGB palette.
/// </summary>
internal sealed class LookupTableBuilder2 : IndexedBitmapDecoder
{
    protected override byte[][] BuildPalette(int[] palette)
    {
        int n, ln;
        byte[][] lookupTables = new byte[256][];
        int argb, index;
        int bytesInPixel = BytesPerRow * PixelsPerByte;

        for (n = 0; n < 256; n++)
        {
            lookupTables[n] = new byte[bytesInPixel];
            index = 0;
            for (ln = 0; ln < PixelsPerByte; ln++)
            {
                // Pixels are read from the most significant bits first. With 2 bits per pixel and
                // a mask of 3, n = 11100100 binary gives indices 3, 2, 1, 0.
                int tableIndex = (n >> (8 - (ln + 1) * DestBitsPerPixel)) & PixelMask;
                argb = palette[tableIndex];
                byte alpha = (byte)((uint)argb >> 24);
                byte red = (byte)((uint)argb >> 16);
                byte green = (byte)((uint)argb >> 8);
                byte blue = (byte)argb;
                lookupTables[n][index++] = blue;
                lookupTables[n][index++] = green;
                lookupTables[n][index++] = red;
                lookupTables[n][index++] = alpha;
            }
        }

        return lookupTables;
    }
}
