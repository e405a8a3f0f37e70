/*
 * Runs a palette operation on a raster image in two ways. Tile processing hands the source data
 * stream, the bounds size, the gamma and the bits-per-pixel value to ConvertData. Execute instead
 * dithers a paletted source to a monochrome palette and then runs the optional completion
 * callback.
 */
using System.Collections.Generic;
using Aspose.PSD;

/// <summary>
/// Dithers the source image to a monochrome palette.
/// </summary>
internal sealed class DitherRasterOperation : PaletteOperationBase
{
    private readonly double _gamma;
    private readonly int _bitsPerPixel;
    private CompletionCallback _completed;
    /// <summary>
    /// The three-argument form passes -1 as the bits-per-pixel value.
    /// </summary>
    public DitherRasterOperation(RasterImage source, Rectangle clientImageRectangle, double gamma) : this(source, clientImageRectangle, gamma, -1)
    {
    }

    public DitherRasterOperation(RasterImage source, Rectangle clientImageRectangle, double gamma, int bpp) : base(source, clientImageRectangle)
    {
        this._gamma = gamma;
        this._bitsPerPixel = bpp;
    }

    /// <summary>
    /// Gets the completion callback.
    /// </summary>
    public CompletionCallback GetCompleted()
    {
        return _completed;
    }

    /// <summary>
    /// Sets the completion callback.
    /// </summary>
    public void SetCompleted(CompletionCallback value)
    {
        _completed = value;
    }
    protected override bool CanProcessTiles
    {
        get
        {
            return true;
        }
    }

    protected override void ProcessTiles(Provider<IEnumerable<ColorEntry>> sequence)
    {

        ConvertData(((Image)GetSourceImage()).GetDataStream(), sequence, GetBounds().Size, this._gamma, this._bitsPerPixel);
    }

    protected override void Execute()
    {
        IColorPalette palette = this.GetSourceImage().GetPalette();
        // Only a source that already reports a palette is dithered. The local is replaced with a
        // monochrome palette, and threshold dithering keeps the source's own bits per pixel.
        if (palette != null)
        {
            palette = ColorPaletteHelper.CreateMonochrome();
            this.GetSourceImage().Dither(DitheringMethod.ThresholdDithering, this.GetSourceImage().BitsPerPixel, palette);
        }

        // The callback runs whether or not dithering happened, and only if one was set through
        // SetCompleted.
        CompletionCallback writer = this.GetCompleted();
        if (writer != null)
        {
            writer();
        }
    }
}
