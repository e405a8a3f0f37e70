using System;
using System.Threading;

using Aspose.PSD;

/// <summary>
/// GIF image pixels loader.
/// </summary>
internal sealed class GifDataLoader : IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly StreamContainer _rleStreamContainer;
    private readonly IColorPalette _colorPalette;
    private readonly ushort _imageWidth;
    private readonly ushort _imageHeight;
    private readonly bool _isCompressed;
    private readonly long _dataOffset;

    private GifImage _image;
    private int _bitsPerPixel;
    private IProgressReporter _progressReporter;
    private bool _isTransparencyDisabled;

    /// <summary>
    /// Initializes a new instance of the <see cref="GifDataLoader"/> class.
    /// </summary>
    /// <param name="streamContainer">The stream container with encoded data.</param>
    /// <param name="dataOffset">Data block offset in the stream.</param>
    /// <param name="isCompressed">The is compressed/encoded flag.</param>
    /// <param name="colorPalette">The color palette.</param>
    /// <param name="width">The image width.</param>
    /// <param name="height">The image height.</param>
    /// <param name="bitsPerPixel">The image bits per pixel count.</param>
    /// <param name="progressReporter">The progress reporter.</param>
    public GifDataLoader(StreamContainer streamContainer, long dataOffset, bool isCompressed, IColorPalette colorPalette, ushort width, ushort height, int bitsPerPixel, IProgressReporter progressReporter)
    {
        if (streamContainer == null)
        {
            throw new ArgumentNullException(nameof(streamContainer));
        }

        if (colorPalette == null)
        {
            throw new ArgumentNullException(nameof(colorPalette));
        }

        _dataOffset = dataOffset;
        _rleStreamContainer = streamContainer;
        _colorPalette = colorPalette;
        _imageWidth = width;
        _imageHeight = height;
        _isCompressed = isCompressed;
        _progressReporter = progressReporter;

        SetBitsPerPixel(bitsPerPixel);
    }

    /// <inheritdoc />
    public bool IsRawDataAvailable => false;

    /// <inheritdoc />
    public RawDataSettings RawDataSettings => throw new NotSupportedException();

    /// <summary>
    /// Gets the color palette.
    /// </summary>
    /// <returns>The color palette.</returns>
    public IColorPalette GetPalette()
    {
        return _colorPalette;
    }

    /// <summary>
    /// Gets the destination image.
    /// </summary>
    /// <returns>The destination image.</returns>
    public GifImage GetImage()
    {
        return _image;
    }

    /// <summary>
    /// Gets the value which specifies whether transparency handling is disabled.
    /// </summary>
    /// <returns>The transparency disabled flag.</returns>
    public bool IsTransparencyDisabled()
    {
        return this._isTransparencyDisabled;
    }

    /// <summary>
    /// Sets the value which specifies whether transparency handling is disabled.
    /// </summary>
    /// <param name="value">The transparency disabled flag.</param>
    public void SetTransparencyDisabled(bool value)
    {
        this._isTransparencyDisabled = value;
    }

    internal IProgressReporter GetRowSettings()
    {
        return this._progressReporter;
    }

    /// <inheritdoc />
    /// <remarks>
    /// This method can not be used since raw data is unavailable.
    /// </remarks>
    public void LoadRawData(Rectangle area, RawDataSettings rawDataSettings, IPartialRawDataLoader dataLoader)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// Sets the destination image.
    /// </summary>
    /// <param name="image">The destination image.</param>
    public void SetImage(GifImage image)
    {
        _image = image;
    }

    /// <inheritdoc />
    public void LoadPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader)
    {
        ProcessPartialArgb32Pixels(area, loader);
    }

    private void SetBitsPerPixel(int bitsPerPixel)
    {
        object[] arguments = new object[] { this, bitsPerPixel };
        EmbeddedResourceHost.GetHostInstance().InvokeMethod(EmbeddedResourceHost.GetResourceStream(), "", arguments);
    }

    private void ProcessPartialArgb32Pixels(Rectangle area, IPartialArgb32PixelLoader loader)
    {
        bool lockWasTaken = false;

        object syncRoot = null;
        PackedBitStreamReader reader;
        ShuffledBlockReader blockReader;
        try
        {
            Monitor.Enter(syncRoot = _rleStreamContainer.SyncRoot, ref lockWasTaken);

            _rleStreamContainer.Seek(_dataOffset, SeekOrigin.Begin);

            reader = new PackedBitStreamReader(_rleStreamContainer, _bitsPerPixel);
            ((LzwDecoder)reader).ReadSymbol();

            blockReader = new ShuffledBlockReader(reader, _imageWidth, _imageHeight, _isCompressed && !IsTransparencyDisabled());
        }
        finally
        {
            if (lockWasTaken)
            {
                Monitor.Exit(syncRoot);
            }
        }

        var partialRawDataLoader = new PaletteRawDataProcessor(area, this, loader);
        var rowSource = new ArgbRowSource(blockReader, partialRawDataLoader, area, GetImage().GetBlockKind());
        var region = Rectangle.FromLeftTopRightBottom(0, 0, _imageWidth, area.Bottom);
        PixelPipeline.ProcessRegion(region, (IRegionSetter)rowSource, _progressReporter);
    }

    #region Internal classes

    /// <summary>
    /// The partial ARGB 32 pixel loader which converts pixels to palette indexes.
    /// </summary>
    private sealed class NearestPaletteLoader : IPartialArgb32PixelLoader
    {
        /// <summary>
        /// The partial RAW data loader.
        /// </summary>
        private readonly IPartialRawDataLoader _partialRawDataLoader;

        /// <summary>
        /// The image palette.
        /// </summary>
        private readonly IColorPalette _imagePalette;

        /// <summary>
        /// The palete based color matcher.
        /// </summary>
        private readonly CachedColorPalette _colorMatcher;

        /// <summary>
        /// The color indexes provided by indexed file format.
        /// Used instead of generating a new sequence.
        /// </summary>
        private readonly int[] _sourcePaletteIndexes;

        /// <summary>
        /// The transparent color index.
        /// </summary>
        private readonly byte _transparentIndex;
        private readonly int _transparentArgb32Color;

        /// <summary>
        /// The parameter specifies whether pixels color should present in original <see cref="_imagePalette"/> values.
        /// </summary>
        private readonly bool _usesOriginalPaletteData = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="NearestPaletteLoader"/> class.
        /// </summary>
        /// <param name="partialRawDataLoader">The partial RAW data loader.</param>
        /// <param name="imagePalette">The image palette.</param>
        public NearestPaletteLoader(IPartialRawDataLoader partialRawDataLoader, IColorPalette imagePalette, int[] originalPaletteIndexes, byte transparentIndex, int transparentColor)
        {
            this._partialRawDataLoader = partialRawDataLoader;
            this._imagePalette = imagePalette;
            this._colorMatcher = new CachedColorPalette(imagePalette);

            this._sourcePaletteIndexes = originalPaletteIndexes;
            this._transparentIndex = transparentIndex;
            this._transparentArgb32Color = transparentColor;
            if (this._sourcePaletteIndexes == null)
            {
                this._usesOriginalPaletteData = false;
            }
        }

        /// <summary>
        /// Processes the pixels of the specified area.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <param name="argb32SourcePixels">The pixels in ARGB 32 format.</param>
        /// <param name="destPosition">The destination position.</param>
        /// <param name="sourceSize">The source image fragment size.</param>
        public void Process(Rectangle area, int[] argb32SourcePixels, Point destPosition, Point sourceSize)
        {
            int length = argb32SourcePixels.Length;
            byte[] indices = new byte[length];
            if (this._usesOriginalPaletteData)
            {
                for (int i = 0; i < length; i++)
                {
                    if (argb32SourcePixels[i] == this._transparentArgb32Color)
                    {
                        indices[i] = this._transparentIndex;
                        continue;
                    }
                    indices[i] = (byte)this._sourcePaletteIndexes[this._colorMatcher.GetNearestColorIndex(argb32SourcePixels[i])];
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    indices[i] = (byte)this._colorMatcher.GetNearestColorIndex(argb32SourcePixels[i]);
                }
            }

            this._partialRawDataLoader.Process(area, indices, destPosition, sourceSize);
        }
    }

    /// <summary>
    /// The partial RAW data loader.
    /// </summary>
    private sealed class PaletteRawDataProcessor : IPartialRawDataLoader
    {
        /// <summary>
        /// The ARGB 32 partial pixel loader.
        /// </summary>
        private readonly IPartialArgb32PixelLoader _partialLoader;

        /// <summary>
        /// The owning data loader.
        /// </summary>
        private readonly GifDataLoader _dataLoader;

        /// <summary>
        /// The area to load.
        /// </summary>
        private readonly Rectangle _area;

        private LoadOptions loadOptions;

        /// <summary>
        /// Initializes a new instance of the <see cref="PaletteRawDataProcessor"/> class.
        /// </summary>
        /// <param name="area">The area to load.</param>
        /// <param name="dataLoader">The owning data loader.</param>
        /// <param name="partialLoader">The ARGB 32 partial pixel loader.</param>
        public PaletteRawDataProcessor(Rectangle area, GifDataLoader dataLoader, IPartialArgb32PixelLoader partialLoader)
        {
            this._area = area;
            this._dataLoader = dataLoader;
            this._partialLoader = partialLoader;
        }

        /// <summary>
        /// Processes the next portion of the RAW data.
        /// </summary>
        /// <param name="area">The area.</param>
        /// <param name="indexes">The palette indexes.</param>
        /// <param name="destPosition">The destination position.</param>
        /// <param name="sourceSize">The source image fragment size.</param>
        public void Process(Rectangle area, byte[] indexes, Point destPosition, Point sourceSize)
        {
            int[] paletteEntries = this._dataLoader._colorPalette.Argb32Entries;

            if (this._dataLoader._image != null)
            {
                GifGraphicControlBlock graphicControl = this._dataLoader._image.GetGraphicControl();
                if (graphicControl != null && graphicControl.HasTransparentColor())
                {
                    int transparentIndex = graphicControl.GetTransparentColorIndex();
                    if (transparentIndex >= 0 && transparentIndex < paletteEntries.Length)
                    {
                        paletteEntries[transparentIndex] = 0;
                    }
                }
            }

            var rowSource = new RawRowSource(indexes, area, paletteEntries, this._partialLoader, this._dataLoader.GetImage().GetBlockKind());
            PixelPipeline.ProcessRegion(this._area, (IRegionSetter)rowSource, this._dataLoader.GetRowSettings());
        }

        public void Process(Rectangle area, byte[] indexes, Point destPosition, Point sourceSize, LoadOptions loadOptions)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// The row source which reads encoded blocks.
    /// </summary>
    private sealed class ArgbRowSource : IBufferEstimator, IRegionSetter, IInfoHolder
    {
        private readonly ShuffledBlockReader _blockReader;
        private readonly IPartialRawDataLoader _rawDataLoader;
        private readonly IColorPalette _palette;
        private readonly ColorPalette _colorPalette;
        private readonly int[] _paletteEntries;
        private readonly byte _transparentIndex;
        private readonly int _transparentColor;
        private readonly Color _backgroundColor;
        private readonly bool _usesPalette;
        private readonly Rectangle _area;
        private readonly BlockKind _blockKind;

        public ArgbRowSource(ShuffledBlockReader blockReader, IPartialRawDataLoader rawDataLoader, Rectangle area, BlockKind blockKind)
        {
            _area = area;
            _blockReader = blockReader;
            _rawDataLoader = rawDataLoader;
            _blockKind = blockKind;
        }
    }

    /// <summary>
    /// The row source which converts palette indexes.
    /// </summary>
    private sealed class RawRowSource : IBufferEstimator, IRegionSetter, IInfoHolder
    {
        private readonly byte[] _indexes;
        private readonly IPartialArgb32PixelLoader _partialLoader;
        private readonly int[] _paletteEntries;
        private readonly BlockKind _blockKind;
        private Rectangle _area;

        public RawRowSource(byte[] indexes, Rectangle area, int[] paletteEntries, IPartialArgb32PixelLoader partialLoader, BlockKind blockKind)
        {
            _paletteEntries = paletteEntries;
            _indexes = indexes;
            _area = area;
            _partialLoader = partialLoader;
            _blockKind = blockKind;
        }
    }

    #endregion
}
