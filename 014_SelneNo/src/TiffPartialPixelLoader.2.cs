using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;

/// <summary>
/// Represents an image loader for the images stored as single packed data.
/// </summary>
internal sealed partial class TiffPartialPixelLoader : TiffRasterReader<TiffLoaderBase>, IHistogramSource
{
    private readonly IPartialArgb32PixelLoader _partialPixelLoader;

    private readonly int[][] _colorMap;

    private readonly IRegionReader _colorTransform;

    private ScanlineReader _scanlineReader;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffPartialPixelLoader"/> class.
    /// </summary>
    /// <param name="image">The image.</param>
    /// <param name="tiffStreamReader">The tiff stream reader.</param>
    /// <param name="partialPixelLoader">The partial pixel loader.</param>
    /// <param name="imageBounds">The image bounds.</param>
    /// <param name="memoryTracker">The memory tracker.</param>
    public TiffPartialPixelLoader(
        TiffLoaderBase image,
        TiffStreamReader tiffStreamReader,
        IPartialArgb32PixelLoader partialPixelLoader,
        Rectangle imageBounds,
        MemoryTracker memoryTracker)
        : base(image, tiffStreamReader, imageBounds, memoryTracker)
    {
        this._partialPixelLoader = partialPixelLoader;
        this._colorMap = TiffFrameCodec.CreateColorMap(this.GetFrameInfo());

        // The colour transform is built when no load options are given or when they ask for ICC
        // profile conversion; otherwise it stays null.
        if ((this.loadOptions == null) || this.loadOptions.UseIccProfileConversion)
        {
            this._colorTransform = this.CreateRowProcessor(this.GetFrameInfo(), imageBounds, this.loadOptions);
        }
    }

    /// <summary>
    /// Loads the tile rectangle desribed with <paramref name="tilingRectangle"/>.
    /// </summary>
    /// <param name="tilingRectangle">The processing region rectangle.</param>
    public override void ReadRectangle(Rectangle tilingRectangle)
    {
        TileRasterizer tileRasterizer = new TileRasterizer(this.directory.Width, this.directory.TileWidth, this.directory.TileHeight, this._partialPixelLoader);
        tileRasterizer.RenderTiles(tilingRectangle, this);
    }

    /// <summary>
    /// Returns the count of bytes per pixel data of the image loaded.
    /// </summary>
    /// <returns>The amount of bytes per pixel data.</returns>
    public override ulong GetTotalSize()
    {
        // Always four bytes, one 32-bit ARGB value per pixel.
        return 4;
    }

    /// <summary>Decodes a chunk of argb32 pixel data to an image</summary>
    /// <param name="pixelOffset">The pixel data offset.</param>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    /// <param name="processingRectangle">The processing area.</param>
    public int[] GetHistogram(
        int pixelOffset,
        int width,
        int height,
        Rectangle processingRectangle)
    {
        // Contiguous data interleaves the samples of each pixel; any other configuration is read
        // plane by plane.
        return this.GetFrameInfo().PlanarConfiguration == TiffPlanarConfigs.Contiguous
            ? this.ReadNonPlanarPixels(pixelOffset, width, height, processingRectangle)
            : this.ReadPlanarPixels(pixelOffset, width, height, processingRectangle);
    }

    /// <summary>
    /// Disposes managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        if (this._colorTransform != null)
        {
            this._colorTransform.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private int[] ReadNonPlanarPixels(
        int pixelOffset,
        int width,
        int height,
        Rectangle processingRectangle)
    {
        // One output integer per pixel of the processing rectangle, for example 64 by 32 gives
        // 2048 pixels.
        var pixelsCount = processingRectangle.Width * processingRectangle.Height;
        var pixels = new int[pixelsCount];
        var readingOffset = 0;
        var buffer = this.GetBuffer();

        // Positions the decoder at the chunk before the block is read and decoded; the decode
        // status is checked before any pixel is used.
        this.decoder.Seek(pixelOffset);
        this.directory.WritePixels(this.decoder);
        int bytesRead = (int)this.GetDecoder().ReadBuffer(buffer.Length);
        Flags3 status = this.directory.DecodeBlock(buffer, bytesRead);
        if (!status.IsSet)
        {
            throw new TiffImageException(status.Label);
        }

        _scanlineReader = this.directory.CreateRowReader(this.GetFrameInfo(), this._colorMap, processingRectangle, false);
        _scanlineReader.SetPosition(0);

        // Rows needing conversion go through DecodeRow; otherwise the scanline reader copies
        // pixels straight into the output.
        if (this.RequiresConversion())
        {
            this.DecodeRow(buffer, _scanlineReader, pixels, readingOffset);
        }
        else
        {
            _scanlineReader.ReadPixels(buffer, buffer.Length, pixels, pixelsCount, ref readingOffset);
        }

        // The colour transform runs only once it reports itself complete.
        if ((this._colorTransform != null) && this._colorTransform.IsComplete())
        {
            this._colorTransform.Read(pixels, processingRectangle);
        }

        // Associated alpha is blended against the background last, after any colour transform.
        if (this.directory.HasAssociatedAlpha())
        {
            this.directory.BlendArgbWithBackground(pixels, 0, pixels.Length);
        }

        return pixels;
    }
}
