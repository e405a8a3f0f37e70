/// <summary>
/// Maps a run of integer pixel values to nearest-palette indices through a CachedColorPalette built
/// once from the given palette.
/// </summary>
internal sealed class PaletteRowConverter : ColorPalette2 {
    private readonly SelneNo.IColorPalette palette;
    private readonly CachedColorPalette paletteCache;

    internal PaletteRowConverter(SelneNo.IColorPalette palette) {
        // A null palette throws before any cache is built.
        if (palette == null) {
            throw new System.ArgumentNullException(StringTable.GetString(1522715207));
        }

        this.palette = palette;
        paletteCache = new CachedColorPalette(palette);
    }

    public void MapRowToPalette(int row, int[] pixels, int pixelOffset, int count, byte[] output, int outputOffset, int outputLength) {
        for (int i = 0; i < count; i++) {
            // Each pixel yields one byte, written consecutively from outputOffset.
            byte index = (byte)paletteCache.GetNearestColorIndex(pixels[pixelOffset++]);
            output[outputOffset++] = index;
        }
    }
}
