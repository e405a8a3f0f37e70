using System;
using System.IO;

using SelneNo;
using SelneNo.FileFormats.Tiff;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using SelneNo.ImageOptions;

/// <summary>
/// Tiff image data loader.
/// </summary>
[Configuration(FormatKind.Included)]
internal sealed class TiffRasterImageLoader : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, ICloneable
{
    [Serialized]
    private readonly int width;
    [Serialized]
    private readonly int length;
    private Stream streamContainer;
    [Serialized]
    private readonly LoadOptions loadOptions;
    [Serialized]
    private TiffOptions tiffOptions;

    [Serialized]
    private ImageHolder<TiffFrame> tiffFrame;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffRasterImageLoader"/> class.
    /// </summary>
    /// <param name="tiffOptions">The tiff options.</param>
    /// <param name="w">The width.</param>
    /// <param name="l">The l.</param>
    /// <param name="stream">The stream.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <exception cref="System.ArgumentNullException">
    /// </exception>
    public TiffRasterImageLoader(TiffOptions tiffOptions, int w, int l, Stream stream, LoadOptions loadOptions)
    {
        if (tiffOptions == null) { throw new ArgumentNullException("tiffOptions cannot be null"); }
        if (stream == null) { throw new ArgumentNullException("stream cannot be null"); }

        this.UpdateImageBackground(tiffOptions);
        this.SetSourceDataStreamContainer(stream);
        this.width = w;
        this.length = l;
        this.loadOptions = loadOptions;
    }

    /// <summary>
    /// Prevents a default instance of the <see cref="TiffRasterImageLoader"/> class from being created.
    /// </summary>
    [DefaultConstructor]
    protected TiffRasterImageLoader()
    {
    }

    /// <summary>
    /// Gets the raw data.
    /// </summary>
    /// <value>
    /// The raw data.
    /// </value>
    [Serialized]
    protected byte[] RawData
    {
        get
        {
            var stream = this.GetStreamContainer();
            if (stream == null)
            {
                return null;
            }

            var rawData = new byte[stream.Length];
            long pos = stream.Position;
            stream.Position = 0;
            StreamHelpers2.ReadFully(stream, rawData, 0, (int)stream.Length);
            stream.Position = pos;

            return rawData;
        }

        set
        {
            if (value != null)
            {
                this.SetSourceDataStreamContainer(new TempFileStream());
                this.GetStreamContainer().Write(value, 0, value.Length);
            }
        }
    }

    /// <summary>
    /// Returns imageOptions to the original Tiff.
    /// </summary>
    /// <returns></returns>
    public TiffOptions GetTiffOptions()
    {
        return this.tiffOptions;
    }

    /// <summary>
    /// Resets options from other file format to Tiff format.
    /// Used for save raster image.
    /// </summary>
    /// <param name="tiffOptions"></param>
    public void SetTiffOptions(TiffOptions tiffOptions)
    {
        this.UpdateImageBackground(tiffOptions);
    }

    /// <summary>
    /// Gets a value indicating whether raw data is available.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is raw data available; otherwise, <c>false</c>.
    /// </value>
    public bool IsRawDataAvailable
    {
        get
        {
            return this.RawDataSettings.PixelDataFormat != null;
        }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <value>
    /// The raw data settings.
    /// </value>
    public RawDataSettings RawDataSettings
    {
        get
        {
            return this.GetRawDataSettings();
        }
    }

    /// <summary>
    /// Gets or sets the tiff frame.
    /// </summary>
    /// <value>
    /// The tiff frame.
    /// </value>
    [Serialized]
    public TiffFrame Frame
    {
        get
        {
            return this.tiffFrame?.Target;
        }

        set
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            if (this.Frame != value)
            {
                this.tiffFrame = new ImageHolder<TiffFrame>(value);
            }
        }
    }

    /// <summary>
    /// Gets the source data stream container.
    /// </summary>
    /// <returns></returns>
    private Stream GetStreamContainer()
    {
        return this.streamContainer;
    }

    /// <summary>
    /// Sets the source data stream container.
    /// </summary>
    /// <param name="value">The source data stream container.</param>
    private void SetSourceDataStreamContainer(Stream value)
    {
        this.streamContainer = value;
        RecoverableStream sourceDataStream = this.GetTempStream();
        if (sourceDataStream != null)
        {
            sourceDataStream.AddReference();
        }
    }

    /// <summary>
    /// Determines whether this instance is big tiff.
    /// </summary>
    private bool IsBigTiff()
    {
        return this.Frame?.Container?.FileFormat == FileFormat.BigTiff || this.GetTiffOptions().GetFileFormat() == FileFormat.BigTiff;
    }

    #region Implementation of IRasterImageArgb32PixelLoader
    /// <summary>
    /// Loads partial ARGB pixels from image.
    /// </summary>
    /// <param name="rectangle">The location and size of pixels to load.</param>
    /// <param name="pixelLoader">The ARGB pixel loader.</param>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixelLoader)
    {
        lock (RecoverableStream.GetSyncRoot(this.streamContainer))
        {
            this.streamContainer.Seek(0, SeekOrigin.Begin);
            StreamContainer stream = new StreamContainer(this.streamContainer);

            try
            {
                TiffStreamReader reader = TiffStreamFactory.GetTiffReader(stream, this.tiffOptions.ByteOrder, this.IsBigTiff());

                FrameLoader imgLoader = this.CreateImageLoader();
                imgLoader.TiffFrame = this.Frame;
                imgLoader.LoadPixels(reader, rectangle, pixelLoader);
            }
            finally
            {
                stream.Dispose();
            }
        }
    }

    /// <summary>
    /// Loads raw data.
    /// </summary>
    /// <param name="rectangle">The location and size of pixels rectangle which raw data loading from.</param>
    /// <param name="rawDataSettings">The settings.</param>
    /// <param name="rawDataLoader">The raw data loader.</param>
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        lock (RecoverableStream.GetSyncRoot(this.streamContainer))
        {
            this.streamContainer.Seek(0, SeekOrigin.Begin);
            StreamContainer stream = new StreamContainer(this.streamContainer);
            using (stream)
            {
                var streamReader = TiffStreamFactory.GetTiffReader(stream, this.tiffOptions.ByteOrder, this.IsBigTiff());

                FrameLoader imgLoader = this.CreateImageLoader();
                imgLoader.TiffFrame = this.Frame;
                imgLoader.RawDataSettings = this.RawDataSettings;
                imgLoader.LoadRawData(streamReader, rectangle, rawDataSettings, rawDataLoader);
            }
        }
    }

    /// <summary>
    /// Clones this object.
    /// </summary>
    /// <returns></returns>
    public TiffRasterImageLoader Copy()
    {
        var copy = this.MemberwiseClone();
        this.GetTempStream()?.AddReference();
        return (TiffRasterImageLoader)copy;
    }
    /// <summary>
    /// Clones this object.
    /// </summary>
    /// <returns></returns>
    object ICloneable.Clone()
    {
        return this.Copy();
    }

    /// <summary>
    /// Releases the managed resources.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
        this.GetTempStream()?.Dispose();
    }
    #endregion

    /// <summary>
    /// Creates the image loader.
    /// </summary>
    /// <param name="tiffOptions">The tiff options.</param>
    /// <param name="w">The w.</param>
    /// <param name="l">The l.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns></returns>
    /// <exception cref="System.ArgumentOutOfRangeException">The compression is not supported.</exception>
    private static FrameLoader CreateImageLoader(TiffOptions tiffOptions, int w, int l, LoadOptions loadOptions)
    {
        switch (tiffOptions.Compression)
        {
            case TiffCompressions.None:
                {
                    return new TiffStreamReader2(tiffOptions, w, l, loadOptions);
                }
            case TiffCompressions.CcittRle:
            case TiffCompressions.CcittFax3:
            case TiffCompressions.CcittFax4:
                {
                    return new TiffRasterLoader(tiffOptions, w, l, loadOptions);
                }

            case TiffCompressions.Lzw:
                {
                    return new TiffDecoder(tiffOptions, w, l, loadOptions);
                }
            case TiffCompressions.AdobeDeflate:
            case TiffCompressions.Deflate:
                {
                    return new TiffDeflateDecoder(tiffOptions, w, l, loadOptions);
                }

            case TiffCompressions.Ojpeg:
                {
                    return new LoadContext(tiffOptions, w, l, loadOptions);
                }

            case TiffCompressions.Jpeg:
                {
                    return new TiffPartialLoader(tiffOptions, w, l, loadOptions);
                }
            case TiffCompressions.Packbits:
                {
                    return new PackBitsTiffImage(tiffOptions, w, l, loadOptions);
                }

            default:
                {
                    throw new ArgumentOutOfRangeException("Compression: " + tiffOptions.Compression.ToString());
                }
        }
    }

    /// <summary>
    /// Creates the image loader.
    /// </summary>
    /// <returns></returns>
    private FrameLoader CreateImageLoader()
    {
        return CreateImageLoader(tiffOptions, width, length, this.loadOptions);
    }

    private void UpdateImageBackground(TiffOptions tiffOptions)
    {
        this.tiffOptions = tiffOptions;
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    /// <returns></returns>
    private RawDataSettings GetRawDataSettings()
    {
        var rawDataSettings = new RawDataSettings()
        {
            ColorPalette = tiffOptions.Palette
        };

        TiffPhotometrics photometric = tiffOptions.Photometric;
        ushort[] bitsPerSample = tiffOptions.BitsPerSample;
        TiffAlphaStorage alphaStorage = tiffOptions.AlphaStorage;

        switch (photometric)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
                {
                    if (bitsPerSample.Length == 2)
                    {
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GetGrayscaleAlpha(bitsPerSample[0], bitsPerSample[1]);
                    }
                    else if (bitsPerSample.Length == 1)
                    {
                        if (bitsPerSample[0] == 1)
                        {
                            rawDataSettings.PixelDataFormat = PixelDataFormat.RgbIndexed1Bpp;
                            rawDataSettings.ColorPalette = ColorPaletteHelper.CreateMonochrome();
                        }
                        else
                        {
                            rawDataSettings.PixelDataFormat = PixelDataFormat.GetGrayscale(bitsPerSample[0]);
                        }
                    }

                    break;
                }

            case TiffPhotometrics.Palette:
                {
                    if (bitsPerSample.Length == 1 && rawDataSettings.ColorPalette != null)
                    {
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GetRgbIndexed(bitsPerSample[0]);
                    }

                    break;
                }

            case TiffPhotometrics.Rgb:
                {
                    if (bitsPerSample.Length >= 4)
                    {
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GetRgba(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2], bitsPerSample[3]);
                    }
                    else if (bitsPerSample.Length == 3)
                    {
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GetRgb(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2]);
                    }

                    break;
                }

            case TiffPhotometrics.Separated:
                {
                    if (tiffOptions.InkNames == null)
                    {
                        if (bitsPerSample.Length >= 5)
                        {
                            rawDataSettings.PixelDataFormat = PixelDataFormat.GetCmyka(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2], bitsPerSample[3], bitsPerSample[4]);
                        }
                        else if (bitsPerSample.Length == 4)
                        {
                            rawDataSettings.PixelDataFormat = PixelDataFormat.GetCmyk(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2], bitsPerSample[3]);
                        }
                    }
                    break;
                }

            case TiffPhotometrics.Cielab:
                {
                    if (bitsPerSample.Length >= 3 && alphaStorage == TiffAlphaStorage.Unspecified)
                    {
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GetCieLab(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2]);
                    }

                    break;
                }

            case TiffPhotometrics.Ycbcr:
                {
                    if (bitsPerSample.Length >= 3 && alphaStorage == TiffAlphaStorage.Unspecified)
                    {
                        rawDataSettings.PixelDataFormat = PixelDataFormat.GetYCbCr(bitsPerSample[0], bitsPerSample[1], bitsPerSample[2]);
                    }

                    break;
                }
        }

        rawDataSettings.DitheringMethod = rawDataSettings.ColorPalette != null ? DitheringMethods.PaletteCorrection : DitheringMethods.PaletteIgnore;
        rawDataSettings.LineSize = LineSizeCalculator.BitsToBytes(this.width * tiffOptions.BitsPerPixel);
        return rawDataSettings;
    }

    private RecoverableStream GetTempStream()
    {
        return this.streamContainer as RecoverableStream;
    }
}
