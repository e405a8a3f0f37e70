/// <summary>
/// Builds a 256-entry table from packed index bytes to RGBA bytes. For each byte value it takes
/// BitsPerPixel-bit fields from the high bits down, looks each up in the ARGB palette array, and
/// writes R, G, B, A. For example, with 2 bits per pixel the first field is (i &gt;&gt; 6) &amp;
/// PixelMask.
/// </summary>
internal sealed class ByteLookupTableBuilder : PaletteUnpacker
{
    protected override byte[][] BuildLookup(int[] array)
    {
        int i, j;
        byte[][] map = new byte[256][];
        int dataPixelBytes = RowBytes * PixelsPerByte;
        for (i = 0; i < 256; i++)
        {
            map[i] = new byte[dataPixelBytes];
            j = 0;
            for (int o = 0; o < PixelsPerByte; o++)
            {
                int rgb = array[(i >> (8 - (o + 1) * BitsPerPixel)) & PixelMask];
                byte a = (byte)(rgb >> 24);
                byte b = (byte)(rgb >> 16);
                byte g = (byte)(rgb >> 8);
                byte r = (byte)rgb;
                map[i][j++] = r;
                map[i][j++] = g;
                map[i][j++] = b;
                map[i][j++] = a;
            }
        }
        return map;
    }
}
