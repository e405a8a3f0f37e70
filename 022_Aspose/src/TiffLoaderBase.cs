/*
 * Base for TIFF strip loaders. It checks the strip tables at construction, holds the load options
 * and raw-data settings, and chooses the object that turns decoded strip bytes into pixels.
 * CreatePixelLoader picks a factory by photometric interpretation. Each factory then narrows by
 * predictor, sample widths and alpha storage, and uses a plain loader when no predictor is set. A
 * null result from any branch becomes a TiffImageException, and the chosen loader finally receives
 * a level value through ApplyValue.
 */
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.ImageOptions;
using Aspose.PSD.FileFormats.Tiff.Enums;
using Aspose.PSD.FileFormats.Tiff.FileManagement;

internal abstract partial class TiffLoaderBase : LoadSource
{
    private readonly Aspose.PSD.LoadOptions loadOptions;

    private Aspose.PSD.RawDataSettings rawDataSettings;

    /// <summary>
    /// Fails at once unless strip offsets and strip byte counts both exist and have equal lengths,
    /// since each offset pairs with the byte count at the same index.
    /// </summary>
    protected TiffLoaderBase(TiffOptions document, int stride, int imageIndex, Aspose.PSD.LoadOptions loadDocumentFunction)
        : base(document, stride, imageIndex)
    {
        if (this.GetStripOffsets() == null || this.GetStripByteCounts() == null)
        {
            throw new TiffImageException(StringTable.DecodeString(2109701663));
        }

        if (this.GetStripOffsets().Length != this.GetStripByteCounts().Length)
        {
            throw new TiffImageException(StringTable.DecodeString(2109701728));
        }

        this.loadOptions = loadDocumentFunction;
    }

    public Aspose.PSD.LoadOptions GetLoadOptions()
    {
        return this.loadOptions;
    }

    public Aspose.PSD.RawDataSettings GetRawDataSettings()
    {
        return this.rawDataSettings;
    }

    public void SetRawDataSettings(Aspose.PSD.RawDataSettings value)
    {
        this.rawDataSettings = value;
    }

    /// <summary>
    /// Subclasses decode the pixels inside bounds and pass them to the ARGB loader; ReadRawPixels
    /// does the same for raw data in the requested settings.
    /// </summary>
    public abstract void ReadPixels(TiffStreamReader reader, Aspose.PSD.Rectangle bounds, Aspose.PSD.IPartialArgb32PixelLoader loader);

    public abstract void ReadRawPixels(TiffStreamReader reader, Aspose.PSD.Rectangle bounds, Aspose.PSD.RawDataSettings rawDataSettings, Aspose.PSD.IPartialRawDataLoader loader);

    /// <summary>
    /// The default does nothing; overriding classes supply their own positioning.
    /// </summary>
    public virtual void SeekTo(long seek)
    {
    }

    /// <summary>
    /// With no expected raw settings, the plain loader is used whatever the photometric value;
    /// otherwise the photometric value picks a specialised factory. Photometric values not listed
    /// below, or factories that return null, end in the exception below.
    /// </summary>
    public IStateMachine2 CreatePixelLoader(Aspose.PSD.RawDataSettings expectedDataSettings, TiffOptionsSnapshot baselineTable, Aspose.PSD.Rectangle bounds)
    {
        IStateMachine2 loader = null;
        if (expectedDataSettings == null)
        {
            loader = this.CreateDefaultLoader(baselineTable, bounds);
        }
        else
        {
            switch (baselineTable.photometric)
            {
                case TiffPhotometrics.MinIsWhite:
                case TiffPhotometrics.MinIsBlack:
                case TiffPhotometrics.Palette:
                    // Serves min-is-white, min-is-black and palette data; a null here means the
                    // sample layout is not handled, and the switch falls through to the exception.
                    loader = this.CreateGrayscaleLoader(baselineTable, bounds);
                    if (loader == null)
                    {
                        break;
                    }

                    // Min-is-white also chains a sample loader through ApplyState;
                    // CreateSampleLoader throws if any sample width is unsupported.
                    if (baselineTable.photometric == TiffPhotometrics.MinIsWhite)
                    {
                        loader.ApplyState(this.CreateSampleLoader(baselineTable, bounds));
                    }

                    // The frame's samples-per-pixel count is passed to the grayscale loader.
                    loader.ApplyValue(this.GetFrame().GetOptions().SamplesPerPixel);
                    break;
                case TiffPhotometrics.Rgb:
                    loader = this.CreateRgbLoader(baselineTable, bounds);
                    break;
                case TiffPhotometrics.Separated:
                    // A loader is built only when there are no ink names; with ink names the
                    // loader stays null and the exception below is raised.
                    if (baselineTable.inkNames == null)
                    {
                        loader = this.CreateSeparatedLoader(baselineTable, bounds);
                        if (loader == null)
                        {
                            break;
                        }

                        loader.ApplyState(this.CreateSampleLoader(baselineTable, bounds));
                    }
                    break;
                case TiffPhotometrics.Cielab:
                    loader = this.CreateCieLabLoader(baselineTable, bounds);
                    break;
                case TiffPhotometrics.Ycbcr:
                    loader = this.CreateYCbCrLoader(baselineTable, bounds);
                    break;
            }
        }

        if (loader == null)
        {
            throw new TiffImageException(StringTable.DecodeString(2109701623));
        }

        // A level of zero is replaced by 1 before it is applied back to the loader.
        loader.ApplyValue(loader.GetLevel() == 0 ? 1 : loader.GetLevel());
        return loader;
    }

    /// <summary>
    /// Builds a loader from the total bits per pixel alone, using the rotated dimensions when the
    /// frame is rotated.
    /// </summary>
    private IStateMachine2 CreateDefaultLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        var size = dataTable.bitsPerPixel;
        var originalWidth = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
        var originalHeight = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
        return new PlainPixelLoader(size, originalWidth, originalHeight, bounds);
    }

    private IStateMachine2 CreateGrayscaleLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        // With no predictor the samples need no undoing of differences, so the plain loader is
        // used.
        if (dataTable.predictor == TiffPredictor.None)
        {
            return this.CreateDefaultLoader(dataTable, bounds);
        }

        IStateMachine2 loader = null;
        // Only single-sample data gets a predictor loader; with more samples the result is null
        // and CreatePixelLoader throws.
        if (dataTable.bitsPerSample.Length == 1)
        {
            int num = dataTable.bitsPerPixel;
            switch (num)
            {
                // Widths of 1, 2, 4 and 8 bits use the byte-level differencing loader; 3 bits uses
                // the plain loader.
                case 1:
                case 2:
                case 4:
                case 8:
                {
                    var originalWidth = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
                    var originalHeight = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
                    loader = new ByteDifferencingPredictor(dataTable.bitsPerPixel, originalWidth, originalHeight, bounds);
                    break;
                }
                case 3:
                {
                    loader = this.CreateDefaultLoader(dataTable, bounds);
                    break;
                }
                // 16-bit samples get the byte order so each value can be assembled; any other
                // width uses the plain loader.
                default:
                {
                    if (!num.Equals(16))
                    {
                        loader = this.CreateDefaultLoader(dataTable, bounds);
                        break;
                    }

                    var originalWidth = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
                    var originalHeight = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
                    loader = new HorizontalDifferencingPredictor(dataTable.bitsPerPixel, originalWidth, originalHeight, bounds, dataTable.byteOrder);
                    break;
                }
            }
        }

        return loader;
    }

    /// <summary>
    /// Picks a sample loader from the first sample width only. 8 bits gives Sample8Loader, 16 bits
    /// gives Sample16Loader with the byte order, and any other width gives BitPackingEncoder with
    /// the full width list. An empty width list, or any width that fails IsSupportedSample, throws.
    /// </summary>
    private IStateMachine2 CreateSampleLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        var context = new LoaderContext();
        context.BitsPerSample = dataTable.bitsPerSample;
        context.BitsPerPixel = dataTable.bitsPerPixel;
        var num = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
        var num2 = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
        IStateMachine2 loader = null;
        if (context.BitsPerSample.Length >= 1 && new DeferredSequence<ushort>(context.BitsPerSample).All(new Mapper<ushort, bool>(context.IsSupportedSample)))
        {
            ushort num3 = context.BitsPerSample[0];
            int num4 = num3;
            if (num4 != 8)
            {
                if (num4 != 16)
                {
                    loader = new BitPackingEncoder(context.BitsPerSample, num, num2, bounds);
                }
                else
                {
                    loader = new Sample16Loader(context.BitsPerPixel, num, num2, bounds, dataTable.byteOrder);
                }
            }
            else
            {
                loader = new Sample8Loader(context.BitsPerPixel, num, num2, bounds);
            }
        }
        else
        {
            throw new TiffImageException(StringTable.DecodeString(2109701461));
        }

        return loader;
    }

    /// <summary>
    /// Predictor-aware RGB loading. Here bitsPerSample holds the total bits per pixel, while
    /// dataTable2 holds the per-sample widths.
    /// </summary>
    private IStateMachine2 CreateRgbLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        if (dataTable.predictor == TiffPredictor.None)
        {
            return this.CreateDefaultLoader(dataTable, bounds);
        }

        IStateMachine2 loader = null;
        var dataTable2 = dataTable.bitsPerSample;
        var bitsPerSample = dataTable.bitsPerPixel;
        var num = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
        var num2 = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
        // Four or more samples: 8-8-8-8 with at least 32 bits, e.g. RGBA at 32 bits, uses
        // SubPredictor. 16-bit channels at exactly 64 bits use Rgb16Predictor. Anything else, such
        // as mixed widths, goes to ChannelBitPacker with the per-channel bits from GetChannelBits.
        if (dataTable2.Length >= 4)
        {
            if (bitsPerSample >= 32 && bitsPerSample % 8 == 0 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8 && dataTable2[3] == 8)
            {
                loader = new SubPredictor(bitsPerSample, num, num2, bounds);
            }
            else if (bitsPerSample == 64 && dataTable2[0] == 16 && dataTable2[1] == 16 && dataTable2[2] == 16 && dataTable2[2] == 16)
            {
                loader = new Rgb16Predictor(bitsPerSample, num, num2, bounds, dataTable.byteOrder);
            }
            else
            {
                loader = new ChannelBitPacker(dataTable2, this.GetChannelBits(dataTable2), num, num2, bounds);
            }
        }
        else if (dataTable2.Length >= 3)
        {
            // Three samples: 8-8-8 at 24 bits or more uses SubPredictor, 16-16-16 at exactly 48
            // bits uses Rgb16Predictor, and other widths such as 5-6-5 use ChannelBitPacker.
            if (bitsPerSample >= 24 && bitsPerSample % 8 == 0 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8)
            {
                loader = new SubPredictor(bitsPerSample, num, num2, bounds);
            }
            else if (bitsPerSample == 48 && dataTable2[0] == 16 && dataTable2[1] == 16 && dataTable2[2] == 16)
            {
                loader = new Rgb16Predictor(bitsPerSample, num, num2, bounds, dataTable.byteOrder);
            }
            else
            {
                loader = new ChannelBitPacker(dataTable2, this.GetChannelBits(dataTable2), num, num2, bounds);
            }
        }

        // Fewer than three samples leaves the loader null.
        return loader;
    }

    /// <summary>
    /// Separated data is routed by alpha storage. Associated alpha with four 8-bit samples uses
    /// SubPredictor and otherwise returns null. Unspecified alpha with four or more samples uses
    /// SubPredictor for 8-bit samples and ChannelBitPacker otherwise. Unassociated alpha needs more
    /// than four samples, the first five of them 8-bit.
    /// </summary>
    private IStateMachine2 CreateSeparatedLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        if (dataTable.predictor == TiffPredictor.None)
        {
            return this.CreateDefaultLoader(dataTable, bounds);
        }

        IStateMachine2 loader = null;
        var dataTable2 = dataTable.bitsPerSample;
        var bitsPerSample = dataTable.bitsPerPixel;
        var num = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
        var num2 = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
        if (dataTable.alphaStorage == TiffAlphaStorage.Associated && dataTable2.Length >= 4)
        {
            var size = dataTable.bitsPerPixel;
            // The total must be at least 32 bits and a whole number of bytes; other associated
            // layouts get no loader.
            if (size >= 32 && size % 8 == 0 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8 && dataTable2[3] == 8)
            {
                loader = new SubPredictor(bitsPerSample, num, num2, bounds);
            }
        }
        else if (dataTable.alphaStorage == TiffAlphaStorage.Unspecified && dataTable2.Length >= 4)
        {
            var size = dataTable.bitsPerPixel;
            if (size >= 32 && size % 8 == 0 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8 && dataTable2[3] == 8)
            {
                loader = new SubPredictor(bitsPerSample, num, num2, bounds);
            }
            else
            {
                loader = new ChannelBitPacker(dataTable2, this.GetChannelBits(dataTable2), num, num2, bounds);
            }
        }
        else if (dataTable.alphaStorage == TiffAlphaStorage.Unassociated && dataTable2.Length > 4 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8 && dataTable2[3] == 8 && dataTable2[4] == 8)
        {
            // Five leading 8-bit samples are required, e.g. 8-8-8-8-8 at 40 bits.
            loader = new SubPredictor(bitsPerSample, num, num2, bounds);
        }

        return loader;
    }

    /// <summary>
    /// With unspecified alpha and at least three samples, 8-8-8 at 24 bits or more uses
    /// SubPredictor and any other widths use ChannelBitPacker. Other alpha storage, or fewer
    /// samples, returns null.
    /// </summary>
    private IStateMachine2 CreateCieLabLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        if (dataTable.predictor == TiffPredictor.None)
        {
            return this.CreateDefaultLoader(dataTable, bounds);
        }

        IStateMachine2 loader = null;
        var dataTable2 = dataTable.bitsPerSample;
        var bitsPerSample = dataTable.bitsPerPixel;
        var num = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
        var num2 = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
        if (dataTable2.Length >= 3 && dataTable.alphaStorage == TiffAlphaStorage.Unspecified)
        {
            var size = dataTable.bitsPerPixel;
            if (size >= 24 && size % 8 == 0 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8)
            {
                loader = new SubPredictor(bitsPerSample, num, num2, bounds);
            }
            else
            {
                loader = new ChannelBitPacker(dataTable2, this.GetChannelBits(dataTable2), num, num2, bounds);
            }
        }

        return loader;
    }

    /// <summary>
    /// Uses the same selection as CreateCieLabLoader, applied to YCbCr data.
    /// </summary>
    private IStateMachine2 CreateYCbCrLoader(TiffOptionsSnapshot dataTable, Aspose.PSD.Rectangle bounds)
    {
        if (dataTable.predictor == TiffPredictor.None)
        {
            return this.CreateDefaultLoader(dataTable, bounds);
        }

        IStateMachine2 loader = null;
        var dataTable2 = dataTable.bitsPerSample;
        var bitsPerSample = dataTable.bitsPerPixel;
        var num = this.IsRotated() ? this.GetRotatedWidth() : this.GetWidth();
        var num2 = this.IsRotated() ? this.GetRotatedHeight() : this.GetHeight();
        if (dataTable2.Length >= 3 && dataTable.alphaStorage == TiffAlphaStorage.Unspecified)
        {
            var size = dataTable.bitsPerPixel;
            if (size >= 24 && size % 8 == 0 && dataTable2[0] == 8 && dataTable2[1] == 8 && dataTable2[2] == 8)
            {
                loader = new SubPredictor(bitsPerSample, num, num2, bounds);
            }
            else
            {
                loader = new ChannelBitPacker(dataTable2, this.GetChannelBits(dataTable2), num, num2, bounds);
            }
        }

        return loader;
    }

    private sealed partial class LoaderContext
    {
        /// <summary>
        /// Carries the sample widths and total bits for the IsSupportedSample check in
        /// CreateSampleLoader.
        /// </summary>
        public ushort[] BitsPerSample;
        public int BitsPerPixel;
    }
}
