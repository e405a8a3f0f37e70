using SelneNo;

/// <summary>
/// Converts 32-bit pixels to palette indices and passes them to a raw data loader.
/// </summary>
internal sealed class PaletteQuantizingLoader : IPartialArgb32PixelLoader
{
    /// <summary>
    /// Actual palette.
    /// </summary>
    private readonly IColorPalette palette;

    /// <summary>
    /// The color finder.
    /// </summary>
    private readonly CachedColorPalette colorFinder;

    /// <summary>
    /// Maps a palette index to the index actually written; null means indices pass through
    /// unchanged.
    /// </summary>
    private readonly int[] givenColors;

    private readonly byte opacity;

    /// <summary>
    /// Only with a given palette, pixels exactly equal to this colour are written as the opacity
    /// byte instead of a palette lookup.
    /// </summary>
    private readonly int transparentColor;

    /// <summary>
    /// Raw data loader receiving the palette indices.
    /// </summary>
    private readonly IPartialRawDataLoader source;

    /// <summary>
    /// Set once from whether givenColors is null; decides the branch for every pixel.
    /// </summary>
    private readonly bool useGivenPalette = true;

    public PaletteQuantizingLoader(IPartialRawDataLoader source, IColorPalette palette, int[] givenColors, byte opacity, int transparentColor)
    {
        this.source = source;
        this.palette = palette;
        this.colorFinder = new CachedColorPalette(palette);
        this.givenColors = givenColors;
        this.opacity = opacity;
        this.transparentColor = transparentColor;
        if (this.givenColors == null)
        {
            this.useGivenPalette = false;
        }
    }

    /// <summary>
    /// Processes pixels.
    /// </summary>
    /// <param name="rectangle">
    /// Extracted rectangle
    /// </param>
    /// <param name="pixels">
    /// The pixels of data.
    /// </param>
    /// <param name="srcPixelPosition">
    /// The source pixel position.
    /// </param>
    /// <param name="destPixelPosition">
    /// The destination pixel position.
    /// </param>
    public void Process(Rectangle rectangle, int[] pixels, Point srcPixelPosition, Point destPixelPosition)
    {
        var bytePixels = new byte[pixels.Length];
        if (this.useGivenPalette)
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                if (pixels[i] == this.transparentColor)
                {
                    bytePixels[i] = this.opacity;
                }
                else
                {
                    // Nearest palette index is remapped through givenColors and truncated to a
                    // byte.
                    bytePixels[i] = (byte)this.givenColors[this.colorFinder.GetNearestColorIndex(pixels[i])];
                }
            }
        }
        else
        {
            for (int i = 0; i < pixels.Length; i++)
            {
                // Indices above 255 wrap when cast to byte.
                bytePixels[i] = (byte)this.colorFinder.GetNearestColorIndex(pixels[i]);
            }
        }

        this.source.Process(rectangle, bytePixels, srcPixelPosition, destPixelPosition);
    }
}
