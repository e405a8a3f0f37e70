/*
 * Abstract loader for an indexed BMP-layer image that supplies its pixels either as raw data or as
 * ARGB32. RawDataSettings turns the header's bits per pixel, row stride and palette into a
 * description of the source data. LoadRawData wraps the requested target settings in a
 * RawDataLoader and runs the region through PixelPipeline, passing the load options as the
 * progress reporter. LoadRawData reads the width and colour-space options from the image source,
 * so SetImageSource must be called first. ARGB32 loading is handed to the embedded resource host.
 */
using System;

using Aspose.PSD;

internal abstract class IndexedImageLoader : ScanlineReaderBase, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    protected IndexedImageLoader(BmpFile layer, StreamContainer container, IColorPalette colorPalette, LoadOptions loadOptions)
        : base(layer, container, colorPalette)
    {
        // LoadRawData later casts these options to IProgressReporter, so the object passed here
        // must implement that interface when raw data is loaded.
        _loadOptions = loadOptions;
    }

    private readonly LoadOptions _loadOptions;
    private ImageData _imageSource;

    public abstract void LoadArgb32Rows(int[] destination, byte[] source, Rectangle rect, int lineSize);

    public ImageData GetImageSource()
    {
        return _imageSource;
    }

    public void SetImageSource(ImageData value)
    {
        this._imageSource = value;
    }

    public RawDataSettings RawDataSettings
    {
        get
        {
            // A new settings object is built on each read, so callers may change it without
            // affecting the loader.
            var rawDataSettings = new RawDataSettings();
            var pixelPool = GetImageHeader();
            rawDataSettings.ColorPalette = GetPalette();
            rawDataSettings.LineSize = pixelPool.GetRowStride();

            var psdBitPerPixel = pixelPool.GetBitsPerPixel();
            switch (psdBitPerPixel)
            {
                case 1:
                    rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed1Bpp;
                    break;
                case 2:
                    rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed2Bpp;
                    break;
                case 4:
                    rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed4Bpp;
                    break;
                case 8:
                    rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
                    break;
                case 16:
                    // For 16 bits per pixel, the 565 or 555 layout is chosen from Is565, with this
                    // loader viewed as an Rgb16RowDecoder.
                    rawDataSettings.PixelDataFormat = (this as Rgb16RowDecoder).Is565() ? PixelDataFormat.Rgb16Bpp565 : PixelDataFormat.Rgb16Bpp555;
                    break;
                case 24:
                    rawDataSettings.PixelDataFormat = PixelDataFormat.Rgb24Bpp;
                    break;
                case 32:
                    rawDataSettings.PixelDataFormat = PixelDataFormat.Rgb32Bpp;
                    break;
                default:
                    // Any other depth, for example 3 or 48, throws NotSupportedException with the
                    // depth placed in the message.
                    throw new NotSupportedException(StringTable.DecodeString(2109633151) + psdBitPerPixel + StringTable.DecodeString(2109633130));
            }

            return rawDataSettings;
        }
    }

    public virtual bool IsRawDataAvailable
    {
        get
        {
            // The value is true exactly when the header reports that compression is not supported.
            return !GetImageHeader().IsCompressionSupported();
        }
    }

    public void LoadRawData(Rectangle destRect, RawDataSettings newSettings, IPartialRawDataLoader dataLoader)
    {
        // The width comes from the image source, so a missing image source makes this line throw.
        var rawDataLoader = new RawDataLoader(this, newSettings, dataLoader, GetImageSource().Width);

        rawDataLoader.Options = GetImageSource().GetColorSpaceOptions();
        // The load options are cast here; the pipeline processes the destination rectangle through
        // the raw data loader.
        PixelPipeline.ProcessRegion(destRect, rawDataLoader, (IProgressReporter)_loadOptions);
    }

    public void LoadPartialArgb32Pixels(Rectangle destRect, IPartialArgb32PixelLoader dataLoader)
    {
        // The arguments are passed in this order: this loader, the rectangle, then the partial
        // loader. An empty string is passed as the second argument to Execute.
        object[] args = new object[3];
        args[0] = this;
        args[1] = destRect;
        args[2] = dataLoader;
        EmbeddedResourceHost.GetHostInstance().Execute(EmbeddedResourceHost.GetResourceStream(), "", args);
    }

    /// <summary>
    /// The default implementation does nothing with the converted bytes.
    /// </summary>
    public virtual void LoadRawBytes(byte[] convertedData)
    {
    }

    #region Nested Types

    private class OwnerLoaderBase : ColorSpaceHolder
    {
        /// <summary>
        /// The owning loader is shared by both nested loaders.
        /// </summary>
        protected readonly IndexedImageLoader _converter;

        protected OwnerLoaderBase(IndexedImageLoader converter)
        {
            _converter = converter;
        }
    }

    private sealed class RawDataLoader : OwnerLoaderBase, IBufferEstimator, IRegionSetter, IInfoHolder
    {
        private readonly IPartialRawDataLoader _dataLoader;
        private readonly int _width;
        private readonly PixelDataFormat _destinationPixelDataFormat;
        private readonly IColorPalette _customPalette;
        private readonly DitheringMethods _ditheringMethod;
        private readonly IIndexedColorConverter _indexedColorConverter;
        private readonly IColorConverter _customColorConverter;
        private readonly int _fallbackIndex;
        private readonly int _destinationLineSize;

        /// <summary>
        /// The target format, palette, dithering, converters, fallback index and line size are
        /// copied once, so later changes to the settings object have no effect on this loader.
        /// </summary>
        public RawDataLoader(IndexedImageLoader converter, RawDataSettings settings, IPartialRawDataLoader dataLoader, int width) : base(converter)
        {
            _dataLoader = dataLoader;
            _width = width;
            _destinationPixelDataFormat = settings.PixelDataFormat;
            _customPalette = settings.ColorPalette;
            _ditheringMethod = settings.DitheringMethod;
            _indexedColorConverter = settings.IndexedColorConverter;
            _customColorConverter = settings.CustomColorConverter;
            _fallbackIndex = settings.FallbackIndex;
            _destinationLineSize = settings.LineSize;
        }
    }

    /// <summary>
    /// Holds only the owner and the partial ARGB32 loader; it copies no settings.
    /// </summary>
    private sealed class Argb32Loader : OwnerLoaderBase, IBufferEstimator, IRegionSetter, IInfoHolder
    {
        private readonly IPartialArgb32PixelLoader _dataLoader;

        public Argb32Loader(IndexedImageLoader converter, IPartialArgb32PixelLoader dataLoader) : base(converter)
        {
            _dataLoader = dataLoader;
        }
    }

    #endregion
}
