internal sealed class PaletteChunk : ChunkData {
    /// <summary>
    /// The palette colors.
    /// </summary>
    private ColorPalette3 palette;

    /// <summary>
    /// Initializes a new instance of the <see cref="PaletteChunk"/> class.
    /// </summary>
    /// <param name="palette">The palette colors.</param>
    public PaletteChunk(ColorPalette3 palette) {
        this.palette = palette;
    }

    /// <summary>
    /// Gets the palette colors.
    /// </summary>
    /// <value>
    /// The palette colors.
    /// </value>
    public ColorPalette3 Palette() {
        return palette;
    }

    public void Palette(ColorPalette3 value) {
        palette = value;
    }

    /// <summary>
    /// Prepares the chunk data.
    /// </summary>
    /// <returns>The chunk data.</returns>
    protected override byte[] SerializePalette() {
        ColorPalette3 colors = palette;
        // Four header bytes, then three bytes per colour; for example, 256 colours give 772 bytes.
        byte[] result = new byte[4 + colors.w0iFd() * 3];
        BigEndianConverter.PutBytes(1347179589u, result, 0);
        int position = 4;
        // Each colour is read as packed 0xRRGGBB; the highest byte is dropped.
        foreach (int color in IfdHelpers.EnumerateValues(colors)) {
            byte red = (byte)(color >> 16);
            byte green = (byte)(color >> 8);
            byte blue = (byte)color;
            result[position++] = red;
            result[position++] = green;
            result[position++] = blue;
        }

        return result;
    }
}
