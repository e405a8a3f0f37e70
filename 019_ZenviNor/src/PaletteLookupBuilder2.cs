/// <summary>
/// Builds, for every possible byte value, the RGB bytes of the palette colors packed in it.
/// </summary>
internal sealed class PaletteLookupBuilder2 : PaletteBuilderBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteLookupBuilder2"/> class.
    /// </summary>
    public PaletteLookupBuilder2()
        : base()
    {
    }

    /// <summary>
    /// Builds the lookup table.
    /// </summary>
    /// <param name="palette">The palette colors.</param>
    /// <returns>The lookup table indexed by byte value.</returns>
    protected override byte[][] BuildLookupTable(int[] palette)
    {
        var table = new byte[256][];
        // Each entry holds three bytes for every pixel packed into one byte value.
        var entrySize = BytesPerColor * PixelsPerByte;
        for (var value = 0; value < 256; value++)
        {
            table[value] = new byte[entrySize];
            var index = 0;
            for (var pixel = 0; pixel < PixelsPerByte; pixel++)
            {
                // Pixels are read from the most significant bits first. With 4 bits per pixel,
                // value 0x3A gives index 3 and then index 10.
                var paletteIndex = (value >> (8 - ((pixel + 1) * BitsPerPixel))) & PixelMask;
                // The palette must hold at least PixelMask plus 1 colors, or this index goes out
                // of range.
                var color = palette[paletteIndex];
                // Each color is stored as its bits 16..23, 8..15 and 0..7, in that order.
                table[value][index++] = (byte)(color >> 16);
                table[value][index++] = (byte)(color >> 8);
                table[value][index++] = (byte)color;
            }
        }

        return table;
    }
}
