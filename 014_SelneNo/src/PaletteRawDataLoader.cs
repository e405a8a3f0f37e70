/*
 * Wraps a PNG row loader with a palette, turning rows of int values into byte rows.
 */
using SelneNo;

internal sealed class PaletteRawDataLoader : PngRowLoader {
    private readonly IColorPalette palette;
    private readonly CachedColorPalette cachedPalette;

    public PaletteRawDataLoader(IPartialRawDataLoader loader, IColorPalette palette)
        : base(loader) {
        this.palette = palette;
        this.cachedPalette = new CachedColorPalette(palette);
    }

    protected override byte[] ConvertRow(int[] values) {
        int length = values.Length;
        // The buffer is rented from the inherited pool and filled by the inherited five-argument
        // ConvertRow.
        byte[] result = this.bufferPool.Rent(length);
        this.ConvertRow(values, 0, result, 0, length);
        return result;
    }
}
