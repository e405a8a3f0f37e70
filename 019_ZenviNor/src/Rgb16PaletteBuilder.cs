/// <summary>
/// Builds 256 lookup entries, one per byte value i, each with a buffer of TILE_SIZE_X × TILE_SIZE_Y
/// bytes. For each of the TILE_SIZE_Y rows, the bit field of i chosen for that row selects a
/// palette colour. That colour is packed into 5-5-5 bits, blue in the low bits and red in the high
/// bits, and written as two little-endian bytes. Example: a channel of 255 gives 255/8.2258 + 0.5 →
/// 31.
/// </summary>
internal sealed class Rgb16PaletteBuilder : PaletteBuilderBase2
{
    protected override byte[][] CreateLookupTable(int[] palette)
    {
        int i;
        byte[][] result = new byte[256][];
        int ptr, j;
        int dstStride = TILE_SIZE_X * TILE_SIZE_Y;
        for (i = 0; i < 256; i++)
        {
            result[i] = new byte[dstStride];
            ptr = 0;
            for (j = 0; j < TILE_SIZE_Y; j++)
            {
                int rgb = palette[((i >> (8 - (j + 1) * BAYER_PATTERN_MATRIX_SIZE)) & BAYER_PATTERN_MASK)];
                int red = ((rgb >> 16) & 0xff);
                int green = ((rgb >> 8) & 0xff);
                int blue = (rgb & 0xff);
                int v = (((int)(blue / 8.225806451612904 + 0.5)) & 0x1F)
                    | (((int)(green / 8.225806451612904 + 0.5)) & 0x1F) << 5
                    | (((int)(red / 8.225806451612904 + 0.5)) & 0x1F) << 10;
                result[i][ptr++] = (byte)(v);
                result[i][ptr++] = (byte)((v & 0xFF00) >> 8);
            }
        }
        return result;
    }
}
