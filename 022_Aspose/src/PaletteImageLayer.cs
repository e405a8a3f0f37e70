using Aspose.PSD;

/// <summary>
/// Fixes the base arguments between line padding and scan line length to 1 and BitStream.bmo; all
/// other arguments pass through unchanged.
/// </summary>
internal sealed class PaletteImageLayer : LzwEncoder2
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="PaletteImageLayer" /> class.
    /// </summary>
    /// <param name="pageFlusher">The page flusher.</param>
    /// <param name="linePadding">The line padding.</param>
    /// <param name="scanLineLength">Length of the scan line.</param>
    /// <param name="palette">The palette.</param>
    /// <param name="bpp">The Bits Per Pixel count.</param>
    public PaletteImageLayer(IPageFlusher pageFlusher, int linePadding, int scanLineLength, IColorPalette palette, int bpp)
        : base(pageFlusher, linePadding, 1, BitStream.bmo, scanLineLength, palette, bpp)
    {
    }
}
