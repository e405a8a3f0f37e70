/*
 * Chooses and caches the scanline reader that turns TIFF sample arrays into rows for a buffer
 * processor. Both ProcessRows overloads ask GetReader for a reader, which CreateReader builds once
 * from Options, Width and Height. The reader then receives the data, the bounds and the processor
 * after the subclass has wrapped it. CreateReader picks a reader class from samples per pixel,
 * bits per sample, photometric and predictor, adjusts tiled sizes to the tile grid, and throws
 * when no class fits. GetRawReader keeps a second cached reader for CMYK raw output, and
 * ReleaseResources disposes both cached readers before returning pooled buffers.
 */
using System;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

using Newtonsoft.Json;

using Rectangle = SelneNo.Rectangle;

/// <summary>
/// Implements decoding process.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
internal abstract partial class TiffPixelDecoder : PixelDataBase
{
    /// <summary>
    /// Cached CMYK raw reader. It is created on the first GetRawReader call and disposed in
    /// ReleaseResources, and stays null if GetRawReader is never called.
    /// </summary>
    private TiffScanlineReader _dataHandler;

    /// <summary>
    /// Cached general reader built by GetReader. Once set, it is reused for every later call, even
    /// if Options, Width or Height change afterwards.
    /// </summary>
    private TiffScanlineReader _rawUInt24Helper;

    /// <summary>
    /// Lets the concrete decoder wrap or replace the caller's processor before rows are written;
    /// both ProcessRows overloads pass their processor through it on every call.
    /// </summary>
    protected abstract IAdvancedBufferProcessor GetOrWrapBufferWriter(IAdvancedBufferProcessor bufferProcessor);

    /// <summary>
    /// Gets the reader from the cache or creates a new one.
    /// </summary>
    /// <returns>The reader for the current options.</returns>
    protected TiffScanlineReader GetReader()
    {
        // The first call pays for CreateReader and later calls return the same instance. Reader
        // state such as the remaining row count therefore carries over from one ProcessRows call
        // to the next.
        if (_rawUInt24Helper != null)
        {
            return _rawUInt24Helper;
        }

        _rawUInt24Helper = CreateReader(Options, Width, Height, this.MemoryMgr);

        return _rawUInt24Helper;
    }

    /// <summary>
    /// Reports the element count of any array, or 0 when the object is null or not an array, and
    /// only then checks the type. A null object reaches ValidateType with a null type and throws
    /// ArgumentException.
    /// </summary>
    public static void GetLength(object array, out long length)
    {
        length = (array as Array)?.Length ?? 0;

        ValidateType(array?.GetType());
    }

    /// <summary>
    /// Accepts exactly byte[], int[] and long[]. Any other type, including null, throws
    /// ArgumentException naming the "array" parameter.
    /// </summary>
    public static void ValidateType(Type type)
    {
        if (type == typeof(byte[]) || type == typeof(int[]) || type == typeof(long[]))
        {
            return;
        }

        throw new ArgumentException($"Expects one of supported array types: {typeof(byte[])}, {typeof(int[])} or {typeof(long[])}.", "array");
    }

    /// <summary>
    /// Copies the result into array.
    /// </summary>
    /// <param name="data">Data array</param>
    /// <param name="bounds">Image bounds</param>
    /// <param name="bufferProcessor">An interface to a client code if image should be written row by row.</param>
    /// <exception cref="SelneNo.CoreExceptions.ImageFormats.TiffImageException">The TIFF image decoding process failed.</exception>
    public override void ProcessRows(int[] data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
    {
        // Both overloads share one cached reader, so calls continue from the row counters that
        // earlier calls left behind.
        var dataHandler = GetReader();
        dataHandler.DecodeRegion(data, bounds, GetOrWrapBufferWriter(bufferProcessor));
    }

    /// <summary>
    /// Follows the same path as the int[] overload. On the striped path the reader converts the
    /// longs to ints in chunks before decoding them.
    /// </summary>
    public override void ProcessRows(long[] data, Rectangle bounds, IAdvancedBufferProcessor bufferProcessor)
    {
        var dataHandler = GetReader();
        dataHandler.DecodeRegion(data, bounds, GetOrWrapBufferWriter(bufferProcessor));
    }

    /// <summary>
    /// Creates the <see cref="TiffScanlineReader"/> instance.
    /// </summary>
    /// <param name="options">The TIFF options.</param>
    /// <param name="width">The desired image width.</param>
    /// <param name="height">The desired image height.</param>
    /// <param name="memoryMgr">Memory manager.</param>
    /// <returns>An instance of <see cref="TiffScanlineReader"/> or throws an exception.</returns>
    /// <exception cref="System.ArgumentNullException">The bits per sample of <paramref name="options"/> are null.</exception>
    /// <exception cref="TiffImageException">Could not create <see cref="TiffScanlineReader"/> instance.</exception>
    protected static TiffScanlineReader CreateReader(TiffOptions options, int width, int height, BufferPool2 memoryMgr)
    {
        TiffScanlineReader dataHandler = null;
        bool tiled = options.IsTiled;
        // Tiled images have their width and height passed through SizeMath with TileWidth and
        // TileLength, so the reader is sized against the tile grid. Striped images keep the given
        // size.
        width = tiled ? SizeMath.RoundUpToMultiple(width, options.TileWidth) : width;
        if (tiled)
        {
            height = SizeMath.RoundUpToMultipleWide(height, options.TileLength);
        }

        ushort samplesPerPixel;
        IColorPalette palette;
        ushort[] bitsPerSample = options.BitsPerSample;
        // BitsPerSample is required: its length gives the samples per pixel, and its entries drive
        // every branch below.
        if (bitsPerSample == null)
        {
            throw new System.ArgumentNullException($"{nameof(options)}.{nameof(options.BitsPerSample)}");
        }

        // Rows per strip derived from the options. Most readers take it, but the
        // horizontal-predictor 8-bit, RGB, YCbCr and multi-sample readers are built without it.
        int sampleNumber = TiffBaseDecoder.ComputeRowsPerStrip(options);
        TiffPhotometrics photometric;
        TiffPredictor predictor = options.Predictor;
        photometric = options.Photometric;
        int bitsPerPixel = options.BitsPerPixel;

        samplesPerPixel = (ushort)bitsPerSample.Length;
        // Flags for uniform sample depth. For example, BitsPerSample {8,8,8} sets allEightBit and
        // eightBitTriple, and {16,16,16,16} sets allSixteenBit and sixteenBitQuad.
        bool allEightBit = Array.TrueForAll(bitsPerSample, x => x == 8);
        bool eightBitTriple = samplesPerPixel == 3 & allEightBit;
        bool eightBitQuad = samplesPerPixel == 4 & allEightBit;
        bool allSixteenBit = Array.TrueForAll(bitsPerSample, x => x == 16);
        bool sixteenBitTriple = samplesPerPixel == 3 & allSixteenBit;
        bool sixteenBitQuad = samplesPerPixel == 4 & allSixteenBit;

        // One or two samples per pixel: bilevel, grayscale or palette data, possibly with a second
        // sample.
        if (samplesPerPixel == 1 || samplesPerPixel == 2)
        {
            palette = options.Palette;
            // A palette image must supply its own palette; for other photometrics a palette is
            // synthesized below.
            if (photometric == TiffPhotometrics.Palette && palette == null)
            {
                throw new TiffImageException("A palette should be specified for a palette image photometric.");
            }

            if (photometric != TiffPhotometrics.Palette)
            {
                // Synthesized palettes: for 1-bit data, MinIsBlack maps index 0 to black and 1 to
                // white, and every other photometric maps the reverse. For 4 bits a 4-bit gray
                // ramp is built, and 8 and 16 bits share the 8-bit ramp; each ramp is inverted for
                // MinIsWhite. Any other depth keeps whatever Options.Palette held.
                switch (bitsPerSample[0])
                {
                    case 1:
                        if (photometric != TiffPhotometrics.MinIsBlack)
                        {
                            palette = new ColorPalette(new[] { ColorConversion4.GetWhiteArgb(), ColorConversion4.GetBlackArgb() });
                        }
                        else
                        {
                            palette = new ColorPalette(new[] { ColorConversion4.GetBlackArgb(), ColorConversion4.GetWhiteArgb() });
                        }

                        break;

                    case 4:
                        palette = ColorPaletteHelper.Create4BitGrayscale(photometric == TiffPhotometrics.MinIsWhite);
                        break;

                    case 16:
                    case 8:
                        palette = ColorPaletteHelper.Create8BitGrayscale(
                            photometric == TiffPhotometrics.MinIsWhite);
                        break;
                }
            }

            // Horizontal prediction is handled only for 8 and 16 bits. Any other depth leaves the
            // reader null and ends in the exception at the bottom.
            if (predictor == TiffPredictor.Horizontal)
            {
                if (bitsPerSample[0] == 8)
                {
                    dataHandler = new HorizontalEightBitReader(options, width, height, palette, memoryMgr);
                }
                else if (bitsPerSample[0] == 16)
                {
                    dataHandler = new HorizontalSixteenBitReader(options, width, height, sampleNumber, palette, memoryMgr);
                }
            }
            else
            {
                // Without prediction, the first sample's depth chooses the reader. Depths other
                // than 1, 4, 8 and 16 fall through to the final exception.
                switch (bitsPerSample[0])
                {
                    case 1:
                        dataHandler = new OneBitReader(
                            options,
                            width,
                            height,
                            sampleNumber,
                            palette,
                            memoryMgr);
                        break;

                    case 4:
                        dataHandler = new FourBitReader(
                            options,
                            width,
                            height,
                            sampleNumber,
                            palette,
                            memoryMgr);
                        break;

                    case 8:
                        dataHandler = new EightBitReader(
                            options,
                            width,
                            height,
                            sampleNumber,
                            palette,
                            memoryMgr);
                        break;

                    case 16:
                        // For 16-bit data a palette photometric wins, then a two-sample 16/16
                        // pair, and otherwise the single-sample reader is used.
                        if (photometric == TiffPhotometrics.Palette)
                        {
                            dataHandler = new PaletteSixteenBitReader(
                                options,
                                width,
                                height,
                                sampleNumber,
                                palette,
                                memoryMgr);
                        }
                        else if (bitsPerSample.Length == 2 && bitsPerSample[1] == 16)
                        {
                            dataHandler = new SixteenBitPairReader(
                                options,
                                width,
                                height,
                                sampleNumber,
                                palette,
                                memoryMgr);
                        }
                        else
                        {
                            dataHandler = new SixteenBitReader(
                                options,
                                width,
                                height,
                                sampleNumber,
                                palette,
                                memoryMgr);
                        }

                        break;
                }
            }
        }
        else if (samplesPerPixel == 3)
        {
            // Three samples: only 8-bit RGB, 8-bit YCbCr and 16-bit RGB get a reader. Mixed depths
            // or other photometrics fall through to the exception.
            if (eightBitTriple)
            {
                if (photometric == TiffPhotometrics.Rgb)
                {
                    if (predictor
                        == TiffPredictor.Horizontal)
                    {
                        dataHandler = new RgbHorizontalReader(options, width, height, memoryMgr);
                    }
                    else
                    {
                        dataHandler = new RgbReader(options, width, height, sampleNumber, memoryMgr);
                    }
                }
                else if (photometric == TiffPhotometrics.Ycbcr)
                {
                    if (predictor
                        == TiffPredictor.Horizontal)
                    {
                        dataHandler = new YcbcrHorizontalReader(width, height, bitsPerPixel, options, memoryMgr);
                    }
                    else
                    {
                        dataHandler = new YcbcrReader(width, height, sampleNumber, options, memoryMgr);
                    }
                }
            }
            else if (sixteenBitTriple && photometric == TiffPhotometrics.Rgb)
            {
                if (predictor == TiffPredictor.Horizontal)
                {
                    dataHandler = new RgbHorizontalPlanarReader(options, width, height, sampleNumber, memoryMgr);
                }
                else
                {
                    dataHandler = new RgbPlanarReader(options, width, height, sampleNumber, memoryMgr);
                }
            }
        }
        else if (photometric == TiffPhotometrics.Separated)
        {
            // Because this branch comes after the 1, 2 and 3-sample branches, Separated data only
            // reaches it with four or more samples, and only four or five 8-bit samples are
            // handled. With five samples the extra one is marked as associated alpha, and this
            // write changes the caller's options object.
            if ((samplesPerPixel == 4 || samplesPerPixel == 5) && Array.TrueForAll(bitsPerSample, x => x == 8))
            {
                options.AlphaStorage = samplesPerPixel == 4
                        ? TiffAlphaStorage.Unspecified
                        : TiffAlphaStorage.Associated;
                dataHandler = new SeparatedAlphaReader(options, width, height, sampleNumber, memoryMgr);
            }
        }
        else if (samplesPerPixel >= 4)
        {
            // Four or more samples of another photometric. eightBitQuad implies allEightBit, so
            // this test comes down to allEightBit. Depths cannot be uniformly 8 and uniformly 16
            // at once, so at most one of the two blocks runs.
            if (eightBitQuad | allEightBit)
            {
                if (predictor == TiffPredictor.Horizontal)
                {
                    dataHandler = new HorizontalMultiSampleReader(options, width, height, bitsPerPixel, samplesPerPixel, memoryMgr);
                }
                else
                {
                    dataHandler = new MultiSampleReader(
                        options,
                        width,
                        height,
                        sampleNumber,
                        samplesPerPixel,
                        bitsPerPixel,
                        memoryMgr);
                }
            }

            if (sixteenBitQuad | allSixteenBit)
            {
                if (predictor == TiffPredictor.Horizontal)
                {
                    dataHandler = new AlphaHorizontalReader(options, width, height, sampleNumber, bitsPerPixel, samplesPerPixel, memoryMgr);
                }
                else
                {
                    dataHandler = new AlphaReader(options, width, height, sampleNumber, samplesPerPixel, bitsPerPixel, memoryMgr);
                }
            }
        }

        // No combination matched. The message lists the depths, for example "16; 16; 16" for a
        // three-sample 16-bit YCbCr image.
        if (dataHandler == null)
        {
            throw (new TiffImageException($"A handler for an image with the bitpersample: {string.Join("; ", Array.ConvertAll(bitsPerSample, Convert.ToString))}"));
        }

        return dataHandler;
    }

    /// <summary>
    /// Creates the <see cref="TiffScanlineReader"/> instance specialized for CMYK images.
    /// </summary>
    /// <param name="options">The TIFF options.</param>
    /// <param name="width">The desired image width.</param>
    /// <param name="height">The desired image height.</param>
    /// <param name="settings">Raw data settings.</param>
    /// <param name="memoryMgr">Memory manager.</param>
    /// <returns>An instance of <see cref="TiffScanlineReader"/> or throws an exception.</returns>
    /// <exception cref="System.NotSupportedException">Could not create <see cref="TiffScanlineReader"/> instance.</exception>
    protected static TiffScanlineReader CreateSeparatedRawReader(
        TiffOptions options,
        int width,
        int height,
        RawDataSettings settings,
        BufferPool2 memoryMgr)
    {
        // Only Separated photometric with CMYK or CMYKA output is served; every other combination
        // throws NotSupportedException. Tiled sizes go through SizeMath with TileWidth and
        // TileLength, the same way as in CreateReader.
        if (options.Photometric == TiffPhotometrics.Separated && (settings.PixelDataFormat == PixelDataFormat.Cmyka || settings.PixelDataFormat == PixelDataFormat.Cmyk))
        {
            int bestStripOffsetsNumber = TiffBaseDecoder.ComputeRowsPerStrip(options);
            bool tiled = options.IsTiled;
            int tiledWidth = tiled ? SizeMath.RoundUpToMultiple(width, options.TileWidth) : width;

            int tiledHeight = tiled ? SizeMath.RoundUpToMultipleWide(height, options.TileLength) : height;
            return new CmykReader(options, tiledWidth, tiledHeight, bestStripOffsetsNumber, settings, memoryMgr);
        }

        throw new System.NotSupportedException("Photometric Separated is not supported");
    }

    /// <summary>
    /// Creates the <see cref="TiffScanlineReader"/> instance specialized for CMYK images.
    /// </summary>
    /// <param name="settings">Raw data settings.</param>
    /// <returns>An instance of <see cref="TiffScanlineReader"/> or throws an exception.</returns>
    protected TiffScanlineReader GetRawReader(RawDataSettings settings)
    {
        // Built from the settings of the first call only. Later calls return the cached reader
        // even when they pass different settings.
        if (_dataHandler != null)
        {
            return _dataHandler;
        }

        _dataHandler = CreateSeparatedRawReader(Options, Width, Height, settings, this.MemoryMgr);

        return _dataHandler;
    }

    /// <inheritdoc />
    protected override void ReleaseResources()
    {
        // Disposes whichever readers were created, then detaches this object's buffers from the
        // pool before the base cleanup runs.
        _rawUInt24Helper?.Dispose();
        _dataHandler?.Dispose();
        MemoryMgr?.RemoveObjectBuffer(this);

        base.ReleaseResources();
    }

    /// <summary>
    /// Implements a base class for specialized data handling.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    private abstract class TiffChannelRowBase : IccProfileStage
    {
        /// <summary>
        /// Old red value.
        /// </summary>
        [JsonProperty]
        protected byte oldR;

        /// <summary>
        /// Old green value.
        /// </summary>
        [JsonProperty]
        protected byte oldG;

        /// <summary>
        /// Old blue value.
        /// </summary>
        [JsonProperty]
        protected byte oldB;

        /// <summary>
        /// Old alpha value.
        /// </summary>
        [JsonProperty]
        protected byte oldA;

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffChannelRowBase"/> class.
        /// </summary>
        /// <param name="options">The TIFF options.</param>
        /// <param name="width">The desired image width.</param>
        /// <param name="height">The desired image height.</param>
        /// <param name="stripOffsetsNumber">The strip offsets number.</param>
        /// <param name="memoryMgr">Memory manager.</param>
        protected TiffChannelRowBase(TiffOptions options, int width, int height, int stripOffsetsNumber, BufferPool2 memoryMgr)
            : base(options, width, height, 1, stripOffsetsNumber, memoryMgr)
        {
            // rowLeft is overwritten after the base constructor so that it starts at one row of
            // pixels: the tile width for tiled images, otherwise the image width.
            this.rowLeft = options.IsTiled ? options.TileWidth : width;
        }

        /// <summary>
        /// When pixel equals the remaining row count the row is over. The stored previous R, G, B
        /// and A values then reset to 0, so the next row starts from zero instead of the last row's
        /// final pixel.
        /// </summary>
        protected void ClearAlphaAtRowEnd(int pixel)
        {
            if (this.rowLeft - pixel == 0)
            {
                this.oldA = 0;
                this.oldR = 0;
                this.oldG = 0;
                this.oldB = 0;
            }
        }
    }
}
