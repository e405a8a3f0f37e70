/*
 * Wraps one TIFF frame's encoded data stream, its compression options and its size, and decodes
 * pixels from it on demand. Each load locks on the stream's sync root, rewinds the stream and
 * wraps it in a StreamContainer. It then builds a TIFF reader from the byte order and the BigTiff
 * flag, picks a decoder by compression type, and passes it the frame and the requested rectangle.
 * When the stream is a StreamWrapper, it is shared by reference count: SetStream and CloneImage
 * add a count, and disposal releases one. JSON serialization covers only marked members, so the
 * stream itself travels as a byte array through SerializableStream.
 */
using System.IO;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.FileFormats.Tiff.FileManagement;
using System;
using System.Threading;
using SelneNo;
using SelneNo.ImageOptions;
using Newtonsoft.Json;
using SelneNo.FileFormats.Tiff;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class TiffRasterImage : DisposableObject, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader, ICloneable
{
    [JsonProperty]
    private int width;
    [JsonProperty]
    private int height;
    /// <summary>
    /// Not serialized directly. SerializableStream carries its contents instead.
    /// </summary>
    private Stream stream;
    [JsonProperty]
    private LoadOptions loadOptions;
    [JsonProperty]
    private TiffOptions compressedDataOptions;
    /// <summary>
    /// This is a weak reference, so the frame can be collected while the image is still alive, and
    /// Frame then returns null.
    /// </summary>
    [JsonProperty]
    private TypedWeakReference<TiffFrame> frame;

    public TiffRasterImage(TiffOptions options, int w, int h, Stream s, LoadOptions loadOptions)
    {
        // Options and stream are required. Width, height and load options are stored without any
        // check.
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }

        if (s == null)
        {
            throw new ArgumentNullException(nameof(s));
        }

        SetOptions(options);
        SetStream(s);
        width = w;
        height = h;
        this.loadOptions = loadOptions;
    }

    [JsonProperty]
    protected byte[] SerializableStream
    {
        get
        {
            // The whole stream is copied into one array. The position is saved and restored
            // afterwards, so a caller's read position is unchanged.
            var sourceStream = GetStream();
            if (sourceStream == null)
                return null;

            byte[] data = new byte[sourceStream.Length];
            long currentPosition = sourceStream.Position;
            sourceStream.Position = 0;
            StreamHelpers2.ReadFully(sourceStream, data, 0, data.Length);
            sourceStream.Position = currentPosition;
            return data;
        }
        set
        {
            // A null value keeps the current stream. Otherwise the bytes go into a new
            // TempFileStream, and the position is left at the end, which is harmless because every
            // load seeks to 0 first.
            if (value != null)
            {
                SetStream(new TempFileStream());
                GetStream().Write(value, 0, value.Length);
            }
        }
    }

    public TiffOptions GetCompressionOptions()
    {
        return compressedDataOptions;
    }

    /// <summary>
    /// Goes through the same path as the constructor rather than assigning the field.
    /// </summary>
    public void SetCompressionOptions(TiffOptions options)
    {
        SetOptions(options);
    }

    public bool IsRawDataAvailable
    {
        // Builds a new RawDataSettings on each call. The result is true only when the photometric
        // and bits-per-sample combination maps to a pixel format in CreateRawDataSettings.
        get { return RawDataSettings.PixelDataFormat != null; }
    }

    /// <summary>
    /// Gets the original raw data settings used to encode this Tiff image.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get { return CreateRawDataSettings(); }
    }

    [JsonProperty]
    public TiffFrame Frame
    {
        get
        {
            // The reference is copied to a local first, so the null check and the Target read use
            // the same object.
            var reference = frame;
            if (reference == null)
            {
                return null;
            }

            return reference.Target;
        }
        set
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));

            // The comparison goes through the getter, so a collected target counts as different
            // and gets a new weak reference.
            if (Frame != value)
                frame = new TypedWeakReference<TiffFrame>(value);
        }
    }

    private Stream GetStream()
    {
        return stream;
    }

    private void SetStream(Stream value)
    {
        stream = value;

        // Only StreamWrapper instances are reference-counted. A plain stream is stored without any
        // count.
        var wrapper = GetStreamWrapper();
        if (wrapper != null)
            wrapper.IncrementReferenceCount();
    }

    private bool IsBigTiff()
    {
        // The null-conditional chain means a missing frame or container falls back to the format
        // recorded in the compression options.
        return (Frame?.Container?.FileFormat == FileFormat.BigTiff) ||
               (GetCompressionOptions().GetFileFormat() == FileFormat.BigTiff);
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader partialArgb32PixelLoader)
    {
        object orgWork;
        bool orgLock = false;
        // The lockTaken pattern makes the finally block exit the monitor only if Enter actually
        // acquired it. Locking on the wrapper's sync root keeps clones that share one stream from
        // moving its position under each other.
        Monitor.Enter((orgWork = StreamWrapper.GetSyncRoot(stream)), ref orgLock); try
        {
            // The stream may be shared and left at any position, so decoding always restarts from
            // the beginning.
            stream.Seek(0, SeekOrigin.Begin);
            using (var container = new StreamContainer(stream))
            {
                TiffStreamReader reader =
                    TiffStreamFactory.GetTiffReader(container, compressedDataOptions.ByteOrder,
                        IsBigTiff());
                // A new decoder is made for each call, and it is given the current frame, which
                // may be null if the weak reference was collected.
                TiffImageBase loader = CreateLoader();
                loader.Frame = Frame;
                loader.ReadPartialArgb32(reader, rectangle, partialArgb32PixelLoader);
            }
        } finally { if (orgLock) Monitor.Exit(orgWork); }
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        object orgWork;
        bool orgLock = false;
        Monitor.Enter((orgWork = StreamWrapper.GetSyncRoot(stream)), ref orgLock); try
        {
            stream.Seek(0, SeekOrigin.Begin);
            using (var container = new StreamContainer(stream))
            {
                TiffStreamReader reader =
                    TiffStreamFactory.GetTiffReader(container, compressedDataOptions.ByteOrder,
                        IsBigTiff());
                TiffImageBase loader = CreateLoader();
                loader.Frame = Frame;
                // The decoder gets two sets of settings: this image's own settings, freshly
                // derived, and the caller's rawDataSettings, passed separately.
                loader.SelfRawDataSettings = RawDataSettings;
                loader.ReadPartialRawData(reader, rectangle, rawDataSettings, rawDataLoader);
            }
        } finally { if (orgLock) Monitor.Exit(orgWork); }
    }

    public TiffRasterImage CloneImage()
    {
        // This is a shallow copy, so the clone shares the stream, options and frame reference. The
        // extra count keeps the shared wrapper open until every instance has been disposed.
        var clone = (TiffRasterImage)MemberwiseClone();
        GetStreamWrapper()?.IncrementReferenceCount();
        return clone;
    }

    object ICloneable.Clone()
    {
        return CloneImage();
    }

    protected override void ReleaseManagedResources()
    {
        // Releases the one count this instance holds, which pairs with the increment from
        // SetStream or CloneImage.
        GetStreamWrapper()?.Dispose();
    }

    /// <summary>
    /// Selects an appropriate instance of a <see cref="TiffImageBase"/>.
    /// </summary>
    /// <param name="options">The compress mode descriptor.</param>
    /// <param name="w">The image width.</param>
    /// <param name="h">The image height.</param>
    /// <param name="loadOptions">The load options.</param>
    /// <returns>A <see cref="TiffImageBase"/> instance.</returns>
    private static TiffImageBase CreateLoader(TiffOptions options, int w, int h, LoadOptions loadOptions)
    {
        // For example, None selects StripReader, the three CCITT modes share TiffTiledLoader, and
        // Deflate and AdobeDeflate share DeflateStripDecoder. Any value not listed throws, with
        // the parameter name joined to the compression value.
        switch (options.Compression)
        {
            case TiffCompressions.None:
                return new StripReader(options, w, h, loadOptions);

            case TiffCompressions.CcittRle:
            case TiffCompressions.CcittFax3:
            case TiffCompressions.CcittFax4:
                return new TiffTiledLoader(options, w, h, loadOptions);

#pragma warning disable 618
            case TiffCompressions.Lzw:
#pragma warning restore 618
                return new LzwCompressionOptions(options, w, h, loadOptions);
            case TiffCompressions.Deflate:
            case TiffCompressions.AdobeDeflate:
                return new DeflateStripDecoder(options, w, h, loadOptions);
            case TiffCompressions.Ojpeg:
                return new TiffImageFrame(options, w, h, loadOptions);
            case TiffCompressions.Jpeg:
                return new TiffRasterLoader(options, w, h, loadOptions);
            case TiffCompressions.Packbits:
                return new PackBitsCodec(options, w, h, loadOptions);
            default:
                throw new ArgumentOutOfRangeException(nameof(options) + options.Compression);
        }
    }

    /// <summary>
    /// Selects an appropriate instance of a <see cref="TiffImageBase"/>.
    /// </summary>
    /// <returns>A <see cref="TiffImageBase"/> instance.</returns>
    private TiffImageBase CreateLoader()
    {
        return CreateLoader(compressedDataOptions, width, height, loadOptions);
    }

    /// <summary>
    /// The options are passed, together with this instance, to a call made through the resource
    /// bridge invoker. Nothing in this class assigns compressedDataOptions directly.
    /// </summary>
    private void SetOptions(TiffOptions options)
    {
        Resources.GetBridgeInvoker().Invoke(Resources.OpenResource(), "jYo\"R1,CVl", new object[] { this, options });
    }

    private RawDataSettings CreateRawDataSettings()
    {
        // The palette is copied first. Branches below may replace it or may need it to be present.
        RawDataSettings settings = new RawDataSettings { ColorPalette = compressedDataOptions.Palette };
        switch (compressedDataOptions.Photometric)
        {
            case TiffPhotometrics.MinIsWhite:
            case TiffPhotometrics.MinIsBlack:
                {
                    // Example: BitsPerSample {8, 8} gives 8-bit grayscale with 8-bit alpha, and
                    // {4} gives 4-bit grayscale. Other lengths leave the format null.
                    if (compressedDataOptions.BitsPerSample.Length == 2)
                    {
                        settings.PixelDataFormat = PixelDataFormat.GetGrayscaleAlpha(compressedDataOptions.BitsPerSample[0], compressedDataOptions.BitsPerSample[1]);
                    }
                    else if (compressedDataOptions.BitsPerSample.Length == 1)
                    {
                        if (compressedDataOptions.BitsPerSample[0] == 1)
                        {
                            // One-bit data is treated as indexed, and any palette from the options
                            // is replaced with a monochrome one. This also turns dithering on
                            // below.
                            settings.PixelDataFormat = PixelDataFormat.RgbIndexed1Bpp;
                            settings.ColorPalette = ColorPaletteHelper.CreateMonochrome();
                        }
                        else
                        {
                            settings.PixelDataFormat = PixelDataFormat.GetGrayscale(compressedDataOptions.BitsPerSample[0]);
                        }
                    }
                    break;
                }
            case TiffPhotometrics.Palette:
                {
                    // Indexed output needs both a single sample and a palette. Without a palette,
                    // the format stays null and raw data is reported as unavailable.
                    if (compressedDataOptions.BitsPerSample.Length == 1 && settings.ColorPalette != null)
                        settings.PixelDataFormat = PixelDataFormat.GetRgbIndexed(compressedDataOptions.BitsPerSample[0]);
                    break;
                }
            case TiffPhotometrics.Rgb:
                {
                    // With five or more samples, only the first four are used. Example: {8, 8, 8,
                    // 8} gives RGBA 8888, while {8, 8} matches neither branch and stays null.
                    if (compressedDataOptions.BitsPerSample.Length >= 4)
                        settings.PixelDataFormat = PixelDataFormat.GetRgba(
                            compressedDataOptions.BitsPerSample[0],
                            compressedDataOptions.BitsPerSample[1],
                            compressedDataOptions.BitsPerSample[2],
                            compressedDataOptions.BitsPerSample[3]);
                    else if (compressedDataOptions.BitsPerSample.Length == 3)
                        settings.PixelDataFormat = PixelDataFormat.GetRgb(
                            compressedDataOptions.BitsPerSample[0],
                            compressedDataOptions.BitsPerSample[1],
                            compressedDataOptions.BitsPerSample[2]);

                    break;
                }
            case TiffPhotometrics.Separated:
                // Raw CMYK is described only when no ink names are set. With ink names, the format
                // stays null.
                if (compressedDataOptions.InkNames == null)
                {
                    if (compressedDataOptions.BitsPerSample.Length >= 5)
                        settings.PixelDataFormat = PixelDataFormat.GetCmyka(
                            compressedDataOptions.BitsPerSample[0],
                            compressedDataOptions.BitsPerSample[1],
                            compressedDataOptions.BitsPerSample[2],
                            compressedDataOptions.BitsPerSample[3],
                            compressedDataOptions.BitsPerSample[4]);
                    else if (compressedDataOptions.BitsPerSample.Length == 4)
                        settings.PixelDataFormat = PixelDataFormat.GetCmyk(
                            compressedDataOptions.BitsPerSample[0],
                            compressedDataOptions.BitsPerSample[1],
                            compressedDataOptions.BitsPerSample[2],
                            compressedDataOptions.BitsPerSample[3]);
                }
                break;

            case TiffPhotometrics.Ycbcr:
                // Only the first three sample sizes are used. Any declared alpha storage leaves
                // the format null.
                if (compressedDataOptions.BitsPerSample.Length >= 3 && compressedDataOptions.AlphaStorage == TiffAlphaStorage.Unspecified)
                {
                    settings.PixelDataFormat = PixelDataFormat.GetYCbCr(
                        compressedDataOptions.BitsPerSample[0],
                        compressedDataOptions.BitsPerSample[1],
                        compressedDataOptions.BitsPerSample[2]);
                }
                break;

            case TiffPhotometrics.Cielab:
                if (compressedDataOptions.BitsPerSample.Length >= 3 && compressedDataOptions.AlphaStorage == TiffAlphaStorage.Unspecified)
                {
                    settings.PixelDataFormat = PixelDataFormat.GetCieLab(
                        compressedDataOptions.BitsPerSample[0],
                        compressedDataOptions.BitsPerSample[1],
                        compressedDataOptions.BitsPerSample[2]);
                }
                break;

            default:
                break;

        }

        // Dithering is tied only to whether a palette ended up set: FloydSteinberg when one
        // exists, otherwise none.
        settings.DitheringMethod = settings.ColorPalette == null ? DitheringMethods.None : DitheringMethods.FloydSteinberg;
        // Row size is derived from width and bits per pixel. Example: width 100 at 24 bits per
        // pixel is 2400 bits, or 300 bytes.
        settings.LineSize = BitUtils.BitsToBytes(width * compressedDataOptions.BitsPerPixel);
        return settings;
    }

    private StreamWrapper GetStreamWrapper()
    {
        // Returns null when the stream is not a StreamWrapper, which turns the reference-count
        // calls above into no-ops.
        return stream as StreamWrapper;
    }
}
