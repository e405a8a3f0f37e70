/*
 * Palette-based loader that passes its arguments to IndexedLoaderBase, with the third argument
 * fixed at 1 and the kind set to ChunkKind.Indexed.
 */
using Aspose.PSD;

internal sealed class IndexedImageLoader : IndexedLoaderBase
{
    #region Constructor

    public IndexedImageLoader(PaletteSource source, int bitDepth, int width, IColorPalette palette, int index)
        : base(source, bitDepth, 1, ChunkKind.Indexed, width, palette, index)
    {
    }

    #endregion Constructor
}
