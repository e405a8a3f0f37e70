/// <summary>
/// Builds one table per byte value holding the palette colors of the PixelsPerByte indices packed
/// in that byte, leftmost index first. Each color is written as blue, green, red taken from bits
/// 0-7, 8-15 and 16-23. With 2-bit indices and IndexMask 3, byte 0xE4 yields indices 3, 2, 1, 0.
/// </summary>
internal sealed class RgbLookupTableFactory : LookupTableBaseType {
    protected override byte[][] BuildLookupTables(int[] palette) {
        int byteValue, position;
        byte[][] tables = new byte[256][];
        int pixel;
        int tableSize = BytesPerColor * PixelsPerByte;
        for (byteValue = 0; byteValue < 256; byteValue++) {
            tables[byteValue] = new byte[tableSize];
            position = 0;
            for (pixel = 0; pixel < PixelsPerByte; pixel++) {
                int index = byteValue >> 8 - (pixel + 1) * BitsPerIndex & IndexMask;
                int color = palette[index];
                byte red = (byte)(color >> 16);
                byte green = (byte)(color >> 8);
                byte blue = (byte)color;
                tables[byteValue][position++] = blue;
                tables[byteValue][position++] = green;
                tables[byteValue][position++] = red;
            }
        }
        return tables;
    }
}
