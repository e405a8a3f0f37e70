/*
 * Base for pixel loaders that read an image region into a requested raw pixel format. The
 * constructor decides the target settings and whether conversion is needed, applies load options,
 * then creates a byte buffer pool. Subclasses implement ReadPartialRegion and call
 * CreateScanlineReader, which picks a converter by source format, initializes it with both
 * rectangles and formats, attaches ICC profile streams where chosen and wraps it in a TileBuffer
 * using the pool.
 */
using System.IO;
using SelneNo;

internal abstract class ImageLoaderBase3<T0> : IPixelSource where T0: ImageDataSettingsBase
{
    protected readonly T0 Source;

    protected readonly IPartialRawDataLoader PartialLoader;

    protected readonly IImageSource StreamProvider;

    protected readonly RawDataSettings RawSettings;

    protected readonly BufferPool2<byte> BufferPool;

    /// <summary>
    /// True only when a caller-supplied target differs from the source in pixel format or bits per
    /// pixel; it chooses between a real converter and RowCopyConverter.
    /// </summary>
    protected bool NeedsConversion;

    protected object ConversionState;

    protected ColorTransformContext ProgressCallback;

    protected bool ProcessAlpha = true;

    protected bool ProcessMetadata = true;

    public ImageLoaderBase3(T0 source, IPartialRawDataLoader partialLoader, RawDataSettings rawSettings, IImageSource streamProvider, LoadOptions loadOptions)
    {
        Source = source;
        PartialLoader = partialLoader;
        StreamProvider = streamProvider;

        // With no target settings, the source's own settings become the target, so no conversion
        // is needed.
        if (rawSettings == null)
        {
            RawSettings = source.GetRawDataSettings();
            NeedsConversion = false;
        }
        else
        {
            RawSettings = rawSettings;
            PixelDataFormat sourceFormat = source.GetRawDataSettings().PixelDataFormat;
            // E.g. a 24-bit source asked for 32 bits of the same pixel format still needs
            // conversion, since bit depth alone differs.
            NeedsConversion = sourceFormat.PixelFormat != rawSettings.PixelDataFormat.PixelFormat ||
                   sourceFormat.BitsPerPixel != rawSettings.PixelDataFormat.BitsPerPixel;
        }

        // Runs after RawSettings and NeedsConversion are set, so the instance it passes on already
        // carries them.
        if (loadOptions != null) ApplyLoadOptions(loadOptions);

        BufferPool = BufferFactory<byte>.Create(BufferSizePolicy.ExactOrGreaterSize);
    }

    public abstract void ReadPartialRegion(Rectangle rectangle);

    protected virtual TileBuffer CreateScanlineReader(Rectangle sourceRectangle, Rectangle targetRectangle, int mode)
    {
        PixelDataFormat sourceFormat = Source.GetRawDataSettings().PixelDataFormat;
        PixelDataFormat targetFormat = this.RawSettings.PixelDataFormat;

        return CreateScanlineReader(sourceFormat, targetFormat, sourceRectangle, targetRectangle, mode);
    }

    protected TileBuffer CreateScanlineReader(PixelDataFormat sourceFormat, PixelDataFormat targetFormat, Rectangle sourceRectangle, Rectangle targetRectangle, int mode)
    {
        Stream
            firstStream = null, secondStream = null;

        PixelConverter2 converter;
        SelneNo.Sources.StreamSource fallbackSource;
        SelneNo.Sources.StreamSource streamSource;
        bool useDefaultProfiles;
        int stride;

        IImageSource streamProvider = this.StreamProvider;

        int bytesPerPixel = sourceFormat.dpaj(); // bytes per pixel count
        int newBytesPerPixel = targetFormat.dpaj(); // new bytes per pixel count

        // Target row length in bytes; formats under 8 bits per pixel pack several pixels per byte,
        // so their row is sized from width × bits instead.
        stride = sourceRectangle.Width * newBytesPerPixel;
        if (targetFormat.BitsPerPixel < 8)
        {
            stride = LineSizeCalculator.BitsToBytes(sourceRectangle.Width * targetFormat.BitsPerPixel);
        }

        if (this.NeedsConversion)
        {
            Stream inputProfile = EmbeddedResources3.OpenInputProfileSource().Stream;
            Stream outputProfile = EmbeddedResources3.OpenOutputProfileSource().Stream;

            fallbackSource = streamProvider?.GetFallbackSource();
            streamSource = streamProvider?.GetStreamSource();
            useDefaultProfiles = streamProvider?.bvhp() ?? false;
            if (sourceFormat.PixelFormat == PixelFormat.Ycck)
            {
                Stream firstProfile = fallbackSource?.Stream;
                // An embedded first profile that is not CMYK is replaced by the EmbeddedResources3
                // input profile.
                if (firstProfile != null && !new IccProfile(firstProfile).IsCmyk())
                {
                    firstProfile = inputProfile;
                }

                Stream secondProfile = streamSource?.Stream;
                // Identity conversion is used when useDefaultProfiles is set, or when there is
                // neither a fallback source nor a stream-source profile.
                if (useDefaultProfiles || (fallbackSource == null && secondProfile == null))
                {
                    converter = new IdentityConverter();
                }
                else
                {
                    // Missing profiles, or useDefaultProfiles, fall back to the EmbeddedResources3
                    // input and output profiles.
                    firstStream = firstProfile == null || useDefaultProfiles ? inputProfile : firstProfile;
                    secondStream = secondProfile == null || useDefaultProfiles ? outputProfile : secondProfile;
                    converter = new YuvToRgbDecoder();
                }
            }
            else if (sourceFormat.PixelFormat == PixelFormat.Cmyk)
            {
                // CMYK uses the provider's sources unless they are absent or useDefaultProfiles is
                // set, in which case the EmbeddedResources3 profiles are used.
                firstStream = fallbackSource != null && !useDefaultProfiles ? fallbackSource.Stream : inputProfile;
                secondStream = streamSource != null && !useDefaultProfiles ? streamSource.Stream : outputProfile;

                converter = new CmykFloatConverter();
            }
            else if (sourceFormat == PixelDataFormat.YCbCr && targetFormat.dqvt)
            {
                converter = new OrderedDitherConverter2();
            }
            else
            {
                // Other conversions come from the registry, which gets the same arguments that
                // Initialize receives below.
                converter = PixelConverterRegistry.CreateConverter(targetRectangle.Width, targetRectangle.Height,
                    targetRectangle.Width * bytesPerPixel, // stride
                    null, // no source palette
                    sourceFormat,
                    sourceRectangle,
                    this.RawSettings.ColorPalette,
                    targetFormat,
                    stride,
                    SelneNo.DitheringMethods.PaletteIgnore, // no indexing
                    null,
                    null, // no color conversion
                    0,
                    ConversionState,
                    ProgressCallback
                );
            }
        }
        else
        {
            converter = new RowCopyConverter();
        }

        // Every branch's converter is initialized here, the registry-created one included; the
        // source stride is target width times source bytes per pixel.
        converter.Initialize(
            targetRectangle.Width, targetRectangle.Height,
            targetRectangle.Width * bytesPerPixel, // stride
            null, // no source palette
            sourceFormat,
            sourceRectangle,
            this.RawSettings.ColorPalette,
            targetFormat,
            stride,
            SelneNo.DitheringMethods.PaletteIgnore, // no indexing
            null,
            null, // no color conversion
            0,
            ConversionState,
            ProgressCallback
        );

        // Only the YCCK and CMYK branches set both streams, and they are attached only to
        // PixelConverterBase converters.
        if (firstStream != null && secondStream != null && converter is PixelConverterBase streamConverter) streamConverter.EncodeStreams(firstStream, secondStream, ProcessAlpha, ProcessMetadata);

        return new TileBuffer(converter, newBytesPerPixel, mode, BufferPool);
    }

    private void ApplyLoadOptions(SelneNo.LoadOptions options)
    {
        ScriptResourceLoader.GetSharedEngine().nte(ScriptResourceLoader.GetResourceStream(), "8&3!Z`5T_b", new object[]
        {
            this,
            options
        }, null, new[] {typeof(T0)}, null);
    }
}
