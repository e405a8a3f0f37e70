/*
 * Picks and drives the strip or tile reader that turns a TIFF frame's samples into packed bytes
 * for a buffer processor. CreateReader chooses a reader class from the sample count, bit depths,
 * photometric interpretation and predictor; CreateRawReader covers CMYK raw output. Both readers
 * are created on first use and cached until ReleaseResources disposes them. ProcessRows hands a
 * caller's int or long buffer to the cached reader, which routes by planar layout and tiling and
 * dispatches samples by element type. After each full strip, tile or buffer, the reader calls the
 * processor and then FinishBlock, which resets the row and sample counters.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Tiff.Enums;
using SelneNo.ImageOptions;

[ConfigurationAttribute(FormatKind.Binary)]
internal abstract partial class TiffDecoderBase : TiffBufferedRaster
{
    /// <summary>
    /// Created lazily by GetRawReader and GetReader and disposed in ReleaseResources.
    /// </summary>
    private TiffStripReaderBase rawReader, reader;

    protected TiffDecoderBase(TiffOptions options,
        int width, int height) : base(options, width, height)
    { }

    [DefaultConstructorAttribute]
    protected TiffDecoderBase()
    { }

    /// <summary>
    /// Throws ArgumentNullException without BitsPerSample and TiffImageException when no reader
    /// fits the options; a palette image without a palette also throws.
    /// </summary>
    protected static TiffStripReaderBase CreateReader(TiffOptions opt,
        int width, int height, MemoryTracker pool)
    {
        TiffStripReaderBase result = null;
        bool isTiled = opt.IsTiled;
        // Tiled images get width and height aligned to the tile width and tile length through
        // AlignmentMath; strip images keep the requested size.
        width = isTiled ? AlignmentMath.RoundUpToMultiple(width, opt.TileWidth) : width;
        height = isTiled ? AlignmentMath.RoundUpToMultipleOfCeil(height, opt.TileLength) : height;

        ushort[] bitsPerSample = opt.BitsPerSample;
        if (bitsPerSample == null)
            throw new ArgumentNullException("BitsPerSample");

        int blockHeight = TiffFrameCodec.GetBlockHeight(opt);
        TiffPredictor predictor = opt.Predictor;
        TiffPhotometrics photometric = opt.Photometric;
        int bitsPerPixel = opt.BitsPerPixel;
        // One entry per channel, so an empty array gives 0, matches no branch below and reaches
        // the final exception.
        int samplesPerPixel = bitsPerSample.Length;

        bool allEightBit = Array.TrueForAll(bitsPerSample, bits => bits == 8);
        // These flags require exact channel counts: 3 × 8 bits sets isRgb8 and 4 × 16 bits sets
        // isRgba16, while mixed depths such as 8,8,16 set none of them.
        bool isRgb8 = samplesPerPixel == 3 & allEightBit;
        bool isRgba8 = samplesPerPixel == 4 & allEightBit;
        bool allSixteenBit = Array.TrueForAll(bitsPerSample, bits => bits == 16);
        bool isRgb16 = samplesPerPixel == 3 & allSixteenBit;
        bool isRgba16 = samplesPerPixel == 4 & allSixteenBit;

        // One or two samples mean gray, gray plus alpha, or palette indices.
        if (samplesPerPixel == 1 || samplesPerPixel == 2)
        {
            IColorPalette palette = opt.Palette;
            if (photometric == TiffPhotometrics.Palette && palette == null)
                throw new TiffImageException("Palette is required for palette-color images.");

            // Non-palette images replace the given palette with a synthesized one. A 1-bit image
            // gets a two-entry black/white table, and 4-bit and 8/16-bit images get grayscale
            // ramps built with a MinIsWhite flag. Other depths keep opt.Palette.
            if (photometric != TiffPhotometrics.Palette)
            {
                switch (bitsPerSample[0])
                {
                    case 1:
                        // MinIsBlack maps index 0 to black; every other photometric maps index 0
                        // to white.
                        if (photometric != TiffPhotometrics.MinIsBlack)
                            palette = new ColorPalette(new int[] { ColorUtils.GetWhiteArgb(), ColorUtils.GetBlackArgb() });
                        else
                            palette = new ColorPalette(new int[] { ColorUtils.GetBlackArgb(), ColorUtils.GetWhiteArgb() });
                        break;
                    case 4:
                        palette = ColorPaletteHelper.Create4BitGrayscale(photometric == TiffPhotometrics.MinIsWhite);
                        break;
                    case 8:
                    case 16:
                        palette = ColorPaletteHelper.Create8BitGrayscale(photometric == TiffPhotometrics.MinIsWhite);
                        break;
                }
            }

            // With the horizontal predictor only 8- and 16-bit samples get readers; other depths
            // leave result null and throw below.
            if (predictor == TiffPredictor.Horizontal)
            {
                if (bitsPerSample[0] == 8)
                    result = new HorizontalGray8Reader(opt, width, height, palette, pool);
                else if (bitsPerSample[0] == 16)
                    result = new HorizontalGray16Reader(opt, width, height, blockHeight, palette, pool);
            }
            else
            {
                switch (bitsPerSample[0])
                {
                    case 1:
                        result = new BitonalReader(opt, width, height, blockHeight, palette, pool);
                        break;
                    case 4:
                        result = new Gray4Reader(opt, width, height, blockHeight, palette, pool);
                        break;
                    case 8:
                        result = new Gray8Reader(opt, width, height, blockHeight, palette, pool);
                        break;
                    case 16:
                        // Palette photometric is tested before a second 16-bit sample, so 16-bit
                        // palette images always get Palette16Reader. Otherwise 16,16 means gray
                        // with alpha, and anything else is plain 16-bit gray.
                        if (photometric == TiffPhotometrics.Palette)
                            result = new Palette16Reader(opt, width, height, blockHeight, palette, pool);
                        else if (bitsPerSample.Length == 2 && bitsPerSample[1] == 16)
                            result = new GrayAlpha16Reader(opt, width, height, blockHeight, palette, pool);
                        else
                            result = new Gray16Reader(opt, width, height, blockHeight, palette, pool);
                        break;
                }
            }
        }
        else if (samplesPerPixel == 3)
        {
            if (isRgb8)
            {
                if (photometric == TiffPhotometrics.Rgb)
                {
                    if (predictor == TiffPredictor.Horizontal)
                        result = new HorizontalRgb8Reader(opt, width, height, pool);
                    else
                        result = new Rgb8Reader(opt, width, height, blockHeight, pool);
                }
                else if (photometric == TiffPhotometrics.Ycbcr)
                {
                    if (predictor == TiffPredictor.Horizontal)
                        result = new HorizontalYcbcrReader(width, height, bitsPerPixel, opt, pool);
                    else
                        result = new YcbcrReader(width, height, blockHeight, opt, pool);
                }
            }
            else if (isRgb16 && photometric == TiffPhotometrics.Rgb)
            {
                if (predictor == TiffPredictor.Horizontal)
                    result = new HorizontalRgb16Reader(opt, width, height, blockHeight, pool);
                else
                    result = new Rgb16Reader(opt, width, height, blockHeight, pool);
            }
        }
        else if (photometric == TiffPhotometrics.Separated)
        {
            if ((samplesPerPixel == 4 || samplesPerPixel == 5)
                && Array.TrueForAll(bitsPerSample, bits => bits == 8))
            {
                // This writes to the options object passed in, so a fifth sample is recorded there
                // as associated alpha for every later user of opt.
                opt.AlphaStorage = samplesPerPixel == 4
                    ? TiffAlphaStorage.Unspecified
                    : TiffAlphaStorage.Associated;
                result = new IccProfiledTiffWriter(opt, width, height, blockHeight, pool);
            }
        }
        else if (samplesPerPixel >= 4)
        {
            // This test reduces to allEightBit, so 5 or more 8-bit samples also get the RGBA
            // readers, with samplesPerPixel passed along; a set cannot be all 8-bit and all
            // 16-bit, so at most one of the two blocks assigns.
            if (isRgba8 | allEightBit)
            {
                if (predictor == TiffPredictor.Horizontal)
                    result = new HorizontalRgba8Reader(opt, width, height, bitsPerPixel, samplesPerPixel, pool);
                else
                    result = new Rgba8Reader(opt, width, height, blockHeight, samplesPerPixel, bitsPerPixel, pool);
            }

            if (isRgba16 | allSixteenBit)
            {
                if (predictor == TiffPredictor.Horizontal)
                    result = new HorizontalRgba16Reader(opt, width, height, blockHeight, bitsPerPixel, samplesPerPixel, pool);
                else
                    result = new Rgba16Reader(opt, width, height, blockHeight, samplesPerPixel, bitsPerPixel, pool);
            }
        }

        // The message lists every depth, for example "Unsupported bits per sample: 8, 8, 8, 16".
        if (result == null)
        {
            throw new TiffImageException(
                "Unsupported bits per sample: "
                    + string.Join(", ", Array.ConvertAll<ushort, string>(bitsPerSample, Convert.ToString)));
        }

        return result;
    }

    /// <summary>
    /// Raw output exists only for separated images asked for Cmyk or Cmyka, with dimensions aligned
    /// as in CreateReader; every other request throws NotSupportedException.
    /// </summary>
    protected static TiffStripReaderBase CreateRawReader(TiffOptions opt,
        int width, int height, RawDataSettings settings, MemoryTracker pool)
    {
        if (opt.Photometric == TiffPhotometrics.Separated
            && (settings.PixelDataFormat == PixelDataFormat.Cmyka
                || settings.PixelDataFormat == PixelDataFormat.Cmyk))
        {
            int blockHeight = TiffFrameCodec.GetBlockHeight(opt);
            bool isTiled = opt.IsTiled;
            width = isTiled ? AlignmentMath.RoundUpToMultiple(width, opt.TileWidth) : width;
            height = isTiled ? AlignmentMath.RoundUpToMultipleOfCeil(height, opt.TileLength) : height;
            return new CmykRawDataWriter(opt, width, height, blockHeight, settings, pool);
        }

        throw new NotSupportedException("Raw data settings are not supported for this image.");
    }

    protected TiffStripReaderBase GetRawReader(RawDataSettings settings)
    {
        // The first raw reader is kept regardless of the settings passed later, so each later call
        // returns the one built with the first settings.
        TiffStripReaderBase result = this.rawReader;
        if (result != null)
            return result;
        return this.rawReader = CreateRawReader(
            this.Options,
            this.Width,
            this.Height,
            settings,
            this.Palette);

    }

    protected TiffStripReaderBase GetReader()
    {
        // Built once from Options, Width and Height as they are on the first call; later changes
        // to these do not reach the cached reader.
        if (this.reader != null)
            return this.reader;
        return this.reader = CreateReader(Options, Width, Height, this.Palette);
    }

    /// <summary>
    /// Length is the element count for arrays and 0 otherwise. Validation runs afterwards, so a
    /// null or non-array buffer still throws ArgumentException, because a null type fails every
    /// comparison.
    /// </summary>
    public static void MeasureBuffer(object buffer, out long length)
    {
        length = (buffer as Array)?.Length ?? 0;
        ValidateBufferType(buffer?.GetType());
    }

    public static void ValidateBufferType(System.Type bufferType)
    {
        // Only the exact types byte[], int[] and long[] pass.
        if (bufferType != typeof(byte[])
            && bufferType != typeof(int[])
            && bufferType != typeof(long[]))
            throw new ArgumentException(
                "buffer", "buffer");
    }

    public override void ProcessRows(int[] buffer, Rectangle rctngl, IAdvancedBufferProcessor ipr)
    {
        // Both overloads share the cached reader, and the subclass wraps the processor before any
        // reading starts.
        this.GetReader().ProcessBuffer(buffer, rctngl, WrapBufferProcessor(ipr));
    }

    public override void ProcessRows(long[] buffer, Rectangle rctngl, IAdvancedBufferProcessor ipr)
    {
        this.GetReader().ProcessBuffer(buffer, rctngl, WrapBufferProcessor(ipr));
    }

    protected override void ReleaseResources()
    {
        // Readers are disposed first, then this decoder unregisters from the palette by key, and
        // then the base releases its own state.
        this.reader?.Dispose();
        this.rawReader?.Dispose();
        this.Palette?.RemoveItemByKey(this);
        base.ReleaseResources();
    }

    protected abstract IAdvancedBufferProcessor WrapBufferProcessor(IAdvancedBufferProcessor ipr);

    [ConfigurationAttribute(FormatKind.Binary)]
    internal abstract partial class TiffStripReaderBase : DisposableObject
    {
        /// <summary>
        /// The serialized fields carry the read position between calls. remainingSamples counts
        /// samples left in the current strip, and dataBuffer collects packed output with
        /// bufferOffset as its current byte. bitOffset is the bit position inside that byte, where
        /// 7 means no bits of it are in use.
        /// </summary>
        [SerializedAttribute]
        protected MemoryTracker bufferPool;

        [SerializedAttribute]
        protected int samplesPerRow;

        [SerializedAttribute]
        protected long remainingSamples;

        [SerializedAttribute]
        protected byte[] dataBuffer;

        [SerializedAttribute]
        protected int bufferOffset;

        [SerializedAttribute]
        protected int bitOffset;

        [SerializedAttribute]
        protected TiffOptions options;

        /// <summary>
        /// Counts rows not yet finished; in strip mode FinishBlock lowers it by at most
        /// rowsPerStrip each time.
        /// </summary>
        [SerializedAttribute]
        private int remainingRows;

        [SerializedAttribute]
        protected int bitsPerUnit;

        [SerializedAttribute]
        private int rowsPerStrip;

        /// <summary>
        /// True for YCbCr data that is not JPEG or OJPEG compressed; such data passes through
        /// TiffSubsampledWriter before reaching the processor.
        /// </summary>
        [SerializedAttribute]
        private bool isSubsampledYcbcr;

        private TiffTileReader2 tileReader;

        /// <summary>
        /// Scratch array of 65536 elements, created by the first GetSampleBuffer call and reused
        /// after that.
        /// </summary>
        private Array sampleBuffer;

        protected TiffStripReaderBase(TiffOptions options,
            int width, int height, int bufferSize, int bitsPerPixel, MemoryTracker pool)
        {
            this.options = options;
            this.isSubsampledYcbcr = this.options.Photometric == TiffPhotometrics.Ycbcr
                && this.options.Compression != TiffCompressions.Jpeg
                && this.options.Compression != TiffCompressions.Ojpeg;
            this.bufferPool = pool;
            this.Initialize(width, height, bufferSize, bitsPerPixel);
        }

        [DefaultConstructorAttribute]
        protected TiffStripReaderBase()
        { }

        /// <summary>
        /// Receives count 32-bit samples from source starting at targetIndex; int input and
        /// converted long input both end here.
        /// </summary>
        protected abstract void ProcessInt32Samples(int[] source, int targetIndex, int count);

        #region Utils

        private bool IsTiled()
        {
            return this.options.IsTiled;
        }

        #endregion Utils

        #region Reading interface

        public void ProcessBuffer(
            Array buffer,
            Rectangle roi,
            IAdvancedBufferProcessor processor)
        {
            // Planar configurations other than Contiguous and Separate read nothing.
            switch (this.options.PlanarConfiguration)
            {
                case TiffPlanarConfigs.Contiguous:
                    {
                        if (IsTiled())
                            ReadContiguousTiles(buffer, roi, processor);
                        else
                            this.ReadContiguousStrips(buffer, roi, processor);
                        break;
                    }

                case TiffPlanarConfigs.Separate:
                    {
                        if (IsTiled())
                            this.ReadSeparateTiles(buffer, roi, processor);
                        else
                            ReadSeparateStrips(buffer, roi, processor);
                        break;
                    }
            }
        }

        #endregion Reading interface

        #region Utils

        /// <summary>
        /// Returns the smallest exponent with 2^exp ≥ x: 5 gives 3, 8 gives 3, and any x ≤ 1 gives
        /// 0.
        /// </summary>
        protected static int CeilLog2(int x)
        {
            int exp = 0;
            int temp = 1;

            while (temp < x)
            {
                temp <<= 1;
                exp++;
            }

            return exp;
        }

        /// <summary>
        /// Converts 64-bit ARGB to 32-bit in chunks of at most 1024 and forwards each chunk from
        /// index 0. For example, 2500 samples go as 1024, 1024 and 452, and count 0 forwards
        /// nothing.
        /// </summary>
        protected virtual void ProcessInt64Samples(long[] source, int targetIndex, int count)
        {
            const int IntBufferSize = 1024;

            int[] vals = new int[Math.Min(count, IntBufferSize)];

            for (int i = 0; i < count; i += vals.Length)
            {
                int cnt = Math.Min(vals.Length, count - i);

                Argb64PixelLoaderAdapter.Argb64ToArgb32Into(source, targetIndex + i, vals,
                    0, cnt);

                ProcessInt32Samples(vals, 0, cnt);
            }
        }

        /// <summary>
        /// Byte input is unsupported unless a subclass overrides this.
        /// </summary>
        protected virtual void ProcessByteSamples(byte[] source,
            int targetIndex, int count)
        {
            throw new NotSupportedException();
        }

        #endregion Utils

        /// <summary>
        /// Reads count samples from the tile, starting at targetIndex, in chunks the size of the
        /// scratch buffer, and dispatches each chunk from index 0.
        /// </summary>
        protected void CopyFromTile(TileReader source,
            int targetIndex, int count)
        {
            // The element type comes from the tile reader; a byte[] type passes validation, but
            // GetSampleBuffer then throws NotSupportedException.
            Array buf = GetSampleBuffer(this.tileReader.GetPixelType());

            for (int index = 0; index < count; index += buf.Length)
            {
                int cnt = Math.Min(buf.Length, count - index);
                source.ReadSamples(targetIndex + index, buf, 0, cnt);
                DispatchSamples(buf, 0, cnt);
            }
        }

        protected override void ReleaseManagedResources()
        {
            if (this.tileReader != null)
                this.tileReader.Dispose();

            // Unregisters this reader from the memory tracker it received at construction.
            this.bufferPool.RemoveItemByKey(this);
            base.ReleaseManagedResources();
        }

        /// <summary>
        /// Hook that runs before ProcessInt32Samples for int input only; it is empty by default.
        /// </summary>
        protected virtual void OnInt32Samples(int[] source,
            int targetIndex, int count)
        {
        }

        private Array GetSampleBuffer(System.Type bufferType)
        {
            ValidateBufferType(bufferType);

            if (bufferType == typeof(int[]))
            {
                if (this.sampleBuffer != null)
                    return sampleBuffer;

                this.sampleBuffer = new int[ushort.MaxValue + 1];

                return this.sampleBuffer;
            }

            if (bufferType == typeof(long[]))
            {
                if (this.sampleBuffer != null)
                    return sampleBuffer;

                sampleBuffer = new long[ushort.MaxValue + 1];

                return sampleBuffer;
            }

            throw new NotSupportedException();
        }

        private void DispatchSamples(object buffer,
            int targetIndex, int count)
        {
            // Int input triggers OnInt32Samples first. Byte and long input go to their own
            // handlers, and any other type throws ArgumentException.
            int[] ints = buffer as int[];

            if (ints != null)
            {
                this.OnInt32Samples(ints, targetIndex, count);
                this.ProcessInt32Samples(ints, targetIndex, count);
                return;
            }

            byte[] bytes = buffer as byte[];

            if (bytes != null)
            {
                this.ProcessByteSamples(bytes, targetIndex, count);
                return;
            }

            long[] longs = buffer as long[];

            if (longs != null)
            {
                this.ProcessInt64Samples(longs, targetIndex, count);
                return;
            }

            throw new ArgumentException(
                nameof(buffer), nameof(buffer));
        }

        /// <summary>
        /// Free bits are the bytes from bufferOffset times 8, less the bits already used in the
        /// current byte (7 − bitOffset). With a 100-byte buffer, bufferOffset 10 and bitOffset 7,
        /// that is 720 bits, or 30 samples at 24 bits per unit, then capped by the request and
        /// remainingSamples.
        /// </summary>
        private long GetSamplesToProcess(long buffer)
        {
            var availableBufferLength =
                (this.dataBuffer.Length - this.bufferOffset) * 8L
                    - (7 - this.bitOffset);

            var nextRowBits = availableBufferLength
                / this.bitsPerUnit;

            return Math.Min(Math.Min(buffer, nextRowBits), this.remainingSamples);
        }

        #region Reading implementation

        /// <summary>
        /// Packs contiguous strip samples chunk by chunk; rowsToProcess holds a sample count. The
        /// loop ends once the source is used up or GetSamplesToProcess finds no remaining samples,
        /// as after the last strip.
        /// </summary>
        private void ReadContiguousStrips(
            Array source,
            Rectangle area,
            IAdvancedBufferProcessor processor)
        {
            TiffDecoderBase.MeasureBuffer(source, out long len);

            long inputOffset = 0;
            int bufferLength = this.dataBuffer.Length;
            long rowsToProcess = GetSamplesToProcess(len - inputOffset);

            while (rowsToProcess > 0)
            {
                this.DispatchSamples(source, (int)inputOffset,
                    (int)rowsToProcess);

                inputOffset += rowsToProcess;
                this.remainingSamples -= rowsToProcess;

                long nextRowBits =
                    ((bufferLength - this.bufferOffset) * 8L
                        - (7 - this.bitOffset)) / this.bitsPerUnit;

                if (this.remainingSamples == 0
                    || nextRowBits == 0)
                {
                    // A half-filled last byte belongs to the strip, so the emitted length grows by
                    // one to include it; with bitOffset 7 the current byte holds nothing yet.
                    if (this.remainingSamples == 0
                        && this.bitOffset != 7)
                        this.bufferOffset++;

                    byte[] buffer = this.dataBuffer;
                    int bufferIndex = this.bufferOffset;

                    // Subsampled YCbCr is converted from all of dataBuffer, and the converted
                    // length is emitted instead of bufferOffset; 64 samples with samplesPerRow 16
                    // give 4 as the pixel count.
                    if (this.isSubsampledYcbcr)
                    {
                        int maxNumberOfPixelInBuffer
                            = (int)(rowsToProcess / this.samplesPerRow);

                        buffer = TiffSubsampledWriter.CreateWriter(
                                options,
                                samplesPerRow,
                                maxNumberOfPixelInBuffer)
                            .ConvertBuffer(this.dataBuffer);

                        bufferIndex = buffer.Length;
                    }

                    // Byte order is fixed before the processor sees the data; FinishBlock then
                    // checks the state and resets the counters for the next strip.
                    SwapBytes(buffer, bufferIndex);

                    processor.ProcessBuffer(buffer, bufferIndex);

                    FinishBlock(nextRowBits, processor);
                }

                rowsToProcess = GetSamplesToProcess(len - inputOffset);
            }
        }

        /// <summary>
        /// Handles each sample plane of separated strips in turn. It copies that plane's bits out
        /// of dataBuffer into srcBytes before emitting them.
        /// </summary>
        private void ReadSeparateStrips(
            object source,
            Rectangle area,
            IAdvancedBufferProcessor processor)
        {
            if (processor == null)
                throw new ArgumentNullException(nameof(processor));

            TiffDecoderBase.MeasureBuffer(source, out long len);

            IFlushable flushable = processor as IFlushable;

            // An IFlushable processor is needed so it can be flushed before each plane; any other
            // processor gets TiffImageException.
            if (flushable == null)
            {
                throw new TiffImageException(
                    "Tiles/strips are not supported for compression: "
                        + $"{this.options.Compression}");
            }

            // The current counters are captured once and passed to Initialize before every plane.
            // They go in the order samplesPerRow, remainingRows, rowsPerStrip, bitsPerUnit, which
            // fills the width, height, buffer-size and bits-per-pixel slots the constructor uses.
            int cbitsPerPixel = this.bitsPerUnit,
                cbitsPerSample = this.samplesPerRow,
                cpredictor =  this.rowsPerStrip,
                crowsPerStrip = this.remainingRows;

            int samplesPerPixel = this.options.BitsPerSample.Length,
                bitsPerPixel = this.options.BitsPerPixel;

            // Holds one plane's share of dataBuffer; for example, 300 bytes with 3 samples per
            // pixel gives 100.
            byte[] srcBytes = new byte[this.dataBuffer.Length / samplesPerPixel];

            LineSizeCalculator buffer = new LineSizeCalculator(this.dataBuffer);
            // Start position of the current plane inside each pixel; it advances by that plane's
            // bit depth once the plane's rows are all finished.
            int dstBitOffset = 0;

            for (int sample = 0; sample < samplesPerPixel; sample++)
            {
                int sampleBits = this.options.BitsPerSample[sample];

                Initialize(
                    cbitsPerSample,
                    crowsPerStrip,
                    cpredictor,
                    cbitsPerPixel);

                flushable.Flush();

                long inputOffset = 0;
                int bufferLength = this.dataBuffer.Length;
                long rowsToProcess = GetSamplesToProcess(len - inputOffset);

                while (rowsToProcess > 0)
                {
                    int byteOffset = dstBitOffset;
                    int dstByteLen = 0;

                    this.DispatchSamples(source, (int)inputOffset,
                        (int)rowsToProcess);

                    inputOffset += rowsToProcess;
                    this.remainingSamples -= rowsToProcess;

                    long nextRowBits =
                        ((bufferLength - this.bufferOffset) * 8L
                            - (7 - this.bitOffset)) / this.bitsPerUnit;

                    if (this.remainingSamples == 0
                        || nextRowBits == 0)
                    {
                        if (this.remainingSamples == 0
                            && this.bitOffset != 7)
                            this.bufferOffset++;

                        // Copy buffer to temp
                        for (int i = 0; i < rowsToProcess; i++)
                        {
                            buffer.Position = byteOffset;
                            buffer.Read(
                                srcBytes, dstByteLen, sampleBits);

                            byteOffset += bitsPerPixel;
                            dstByteLen += sampleBits;
                        }

                        byte[] outBuffer = srcBytes;
                        // Rounds up to whole bytes: 10 samples of 12 bits give 15 bytes, and 5
                        // samples of 3 bits give 2.
                        int count = (int)((rowsToProcess * sampleBits
                                + 7) / 8);

                        if (this.isSubsampledYcbcr)
                        {
                            // Only planes 1 and 2 are downsampled; plane 0 goes out exactly as
                            // copied.
                            if (sample == 1 || sample == 2)
                            {
                                int maxNumberOfPixelInBuffer
                                    = (int)(rowsToProcess / this.samplesPerRow);

                                TiffSubsampledWriter predictor = new TiffSubsampledWriter(
                                    options,
                                    samplesPerRow,
                                    maxNumberOfPixelInBuffer);

                                outBuffer = predictor.DownsampleBuffer(srcBytes);
                                count = outBuffer.Length;
                            }
                        }

                        SwapBytes(outBuffer, count);
                        processor.ProcessBuffer(outBuffer, count);
                        FinishBlock(nextRowBits, processor);

                        // Once all rows of a plane are finished, the next plane starts sampleBits
                        // further along in each pixel.
                        if (this.remainingRows == 0)
                            dstBitOffset += sampleBits;
                    }

                    rowsToProcess = GetSamplesToProcess(len - inputOffset);
                }
            }
        }

        /// <summary>
        /// For each queued tile, reads GetStripOrTileLength rows of tileWidth samples. It emits
        /// dataBuffer whenever the tile's samples are used up or no further whole sample fits.
        /// </summary>
        private void ReadContiguousTiles(object source, Rectangle area,
           IAdvancedBufferProcessor processor)
        {
            TiffTileReader2 tiles = this.tileReader;
            // The source array and area go to the tile reader first; tiles are then taken until
            // TryDequeueTile returns false.
            tiles.WriteRegion(source as Array, area);

            int tileWidth = tiles.GetBlockWidth();
            int sourceBufferLength = this.dataBuffer.Length;
            TiffDecoderBase.MeasureBuffer(source, out long len);

            Rectangle tileArea;

            while (tiles.TryDequeueTile(
                     out tileArea))
            {
                TileReader
                    srcData = tiles.CreateTileReader(tileArea);

                int idx = 0;
                int size = tiles.GetStripOrTileLength(); ;

                while (size-- > 0)
                {
                    CopyFromTile(srcData, idx, tileWidth);
                    idx += tileWidth;
                    this.remainingSamples -= tileWidth;

                    int pixelBits =
                        ((sourceBufferLength - this.bufferOffset) * 8
                            - (7 - this.bitOffset)) / this.bitsPerUnit;

                    if (this.remainingSamples == 0
                        || pixelBits == 0)
                    {
                        if (this.remainingSamples == 0
                            && this.bitOffset != 7)
                            this.bufferOffset++;

                        byte[] buffer = this.dataBuffer;
                        int bufferIndex = bufferOffset;

                        if (this.isSubsampledYcbcr)
                        {
                            // Here the pixel count for the subsampled writer comes from one tile
                            // row, tileWidth / samplesPerRow.
                            int maxNumberOfPixelInBuffer
                                = tileWidth / this.samplesPerRow;

                            buffer = TiffSubsampledWriter.CreateWriter(options, samplesPerRow,
                                    maxNumberOfPixelInBuffer)
                                .ConvertBuffer(this.dataBuffer);

                            bufferIndex = buffer.Length;
                        }

                        SwapBytes(buffer, bufferIndex);

                        processor.ProcessBuffer(buffer, bufferIndex);

                        FinishBlock(pixelBits, processor);

                        // Tiled FinishBlock leaves bufferOffset as it is, so it is reset here for
                        // the next block.
                        bufferOffset = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Copies each tile whole, then emits it plane by plane, taking one byte per pixel for each
        /// plane.
        /// </summary>
        private void ReadSeparateTiles(
            object source,
            Rectangle area,
            IAdvancedBufferProcessor processor)
        {
            if (processor == null)
                throw new ArgumentNullException(nameof(processor));

            int[] intSource = source as int[];
            byte[] byteSource = source as byte[];

            // Only int[] and byte[] sources are accepted; a long[] or any other array throws
            // ArgumentNullException here.
            if (byteSource == null && intSource == null)
                throw new ArgumentNullException(nameof(source));

            TiffOptions opt = this.options;
            IFlushable flushable = processor as IFlushable;

            if (flushable == null)
            {
                throw new TiffImageException(
                    $"Tiles/strips are not supported for compression: {opt.Compression}");
            }

            int samplesPerPixel = opt.BitsPerSample.Length;
            byte[] srcBuffer = this.dataBuffer;
            int srcBufferLength = srcBuffer.Length;

            TiffTileReader2 surface = this.tileReader;

            if (intSource != null)
                surface.WriteRegion(intSource, area);
            else
                surface.WriteRegion(byteSource, area);

            // Samples per tile are the block width times the tile length, for example 64 × 64
            // gives 4096.
            int rowCount = surface.GetBlockWidth() * surface.GetStripOrTileLength();

            byte[] buffer = new byte[srcBufferLength / samplesPerPixel];

            while (surface.TryDequeueTile(out Rectangle tileArea))
            {
                // Each tile is packed from the start of dataBuffer.
                this.bufferOffset = 0;

                TileReader
                    srcData = surface.CreateTileReader(tileArea);

                this.CopyFromTile(srcData, 0, rowCount);

                for (int sample = 0; sample < samplesPerPixel; sample++)
                {
                    flushable.
                        Flush();

                    // remainingSamples drops by a whole tile for every plane.
                    this.remainingSamples -= rowCount;

                    int byteOffset =
                        ((srcBufferLength - this.bufferOffset) * 8
                            - (7 - this.bitOffset)) / this.bitsPerUnit;

                    if (this.remainingSamples == 0 || byteOffset == 0)
                    {
                        if (this.remainingSamples == 0
                            && this.bitOffset != 7)
                            this.bufferOffset++;

                        int dstByteLen = 0;

                        // De-interleaves by stepping samplesPerPixel bytes; with 3 samples, bytes
                        // R0 G0 B0 R1 G1 B1 give plane 1 the bytes G0 G1.
                        for (int offset = sample;
                            offset < srcBufferLength;
                            offset += samplesPerPixel)
                        {
                            buffer[dstByteLen++] = srcBuffer[offset];
                        }

                        byte[] outBuffer = buffer;
                        ushort sampleBits = opt.BitsPerSample[sample];
                        // Whole-byte size of one plane of the tile, rounded up; 4096 samples at 1
                        // bit give 512 bytes.
                        int count = (rowCount * sampleBits + 7) / 8;

                        if (this.isSubsampledYcbcr)
                        {
                            if (sample == 1 || sample == 2)
                            {
                                int maxNumberOfPixelInBuffer
                                    = rowCount / this.samplesPerRow;

                                TiffSubsampledWriter predictor = new TiffSubsampledWriter(
                                    opt,
                                    samplesPerRow,
                                    maxNumberOfPixelInBuffer);

                                outBuffer = predictor.DownsampleBuffer(buffer);
                                count = outBuffer.Length;
                            }
                        }

                        SwapBytes(outBuffer, count);

                        processor.ProcessBuffer(outBuffer, count);

                        FinishBlock(byteOffset, processor);
                    }
                }
            }
        }

        /// <summary>
        /// Runs after a buffer has been emitted. Either the strip must be finished or required, the
        /// count of further samples that fit, must be 0; otherwise it throws
        /// InvalidOperationException.
        /// </summary>
        private void FinishBlock(long required, IAdvancedBufferProcessor procesor)
        {
            if (this.remainingSamples != 0 && required != 0)
            {
                throw new InvalidOperationException(
                   "dataBufferLength должно быть меньше или равно required");
            }

            if (this.IsTiled())
            {
                // In tiled mode a finished block reports rowsPerStrip rows and reloads
                // remainingSamples from remainingRows, which this branch never lowers.
                if (this.remainingSamples == 0)
                {
                    procesor.FinishRows(this.rowsPerStrip);

                    this.remainingSamples =
                        this.samplesPerRow * Math.Min(this.remainingRows, this.rowsPerStrip);

                    this.bitOffset = 7;
                }
                else
                {
                    // Perform copy overlaps byte (incomplite byte)
                    if (this.bufferOffset > 0
                        && this.bufferOffset < required
                        && this.bitOffset < 7)
                        this.dataBuffer[0] = this.dataBuffer[bufferOffset];
                }
            }
            else
            {
                // Strip mode finishes at most rowsPerStrip rows: with 10 rows left and 4 per
                // strip, it reports 4, leaves 6 and reloads remainingSamples for 4 rows. After the
                // last strip remainingRows is 0, so remainingSamples becomes 0 and the read loops
                // stop.
                if (this.remainingSamples == 0)
                {
                    int rowCount = Math.Min(this.remainingRows, this.rowsPerStrip);

                    procesor.FinishRows(rowCount);

                    this.remainingRows -= rowCount;

                    this.remainingSamples =
                        this.samplesPerRow * Math.Min(this.remainingRows, this.rowsPerStrip);

                    this.bitOffset = 7;
                }
                else
                {
                    // Perform copy overlaps byte (incomplite byte)
                    if (this.bufferOffset > 0
                        && this.bufferOffset < required
                        && this.bitOffset < 7)
                        this.dataBuffer[0] = this.dataBuffer[bufferOffset];
                }

                // Strip mode always starts the next block at the start of the buffer.
                this.bufferOffset = 0;
            }
        }

        /// <summary>
        /// Swaps each byte pair in the first count bytes when the first sample is 16 bits and the
        /// file is little-endian, so 34 12 becomes 12 34. Other depths and big-endian files pass
        /// through unchanged.
        /// </summary>
        private void SwapBytes(byte[] buffer, int count)
        {
            if (this.options.BitsPerSample[0] == 16
                && this.options.ByteOrder == TiffByteOrder.LittleEndian)
            {
                for (int pixelOffset = 0;
                    pixelOffset < count;
                    pixelOffset += 2)
                {
                    byte b = buffer[pixelOffset];
                    buffer[pixelOffset] = buffer[pixelOffset + 1];
                    buffer[pixelOffset + 1] = b;
                }
            }
        }

        #endregion Reading implementation
    }

    /// <summary>
    /// Base for readers that keep four serialized residual-bit bytes; it starts remainingSamples at
    /// one row of pixels.
    /// </summary>
    [ConfigurationAttribute(FormatKind.Binary)]
    private abstract class TiffBitPackedReaderBase : TiffWriterBase
    {
        [SerializedAttribute]
        protected byte residualBits0;

        [SerializedAttribute]
        protected byte residualBits1;

        [SerializedAttribute]
        protected byte residualBits2;

        [SerializedAttribute]
        protected byte residualBits3;

        protected TiffBitPackedReaderBase(
            TiffOptions options,
            int width,
            int height,
            int bufferSize,
            MemoryTracker pool) : base(options, width, height, 1, bufferSize, pool)
        {
            // Tiled images count one tile row and strip images one image row; this assignment runs
            // after the base constructor.
            this.remainingSamples = options.IsTiled
            ? (long)options.TileWidth
            : width;
        }

        [DefaultConstructorAttribute]
        protected TiffBitPackedReaderBase()
        { }

        /// <summary>
        /// Clears all four residual bytes only when pixelCount equals remainingSamples; with 16
        /// remaining, a call for 16 clears them and a call for 8 keeps them.
        /// </summary>
        protected void ResetResidualBits(int pixelCount)
        {
            if (remainingSamples - pixelCount == 0)
            {
                this.residualBits3 = 0;
                this.residualBits0 = 0;
                this.residualBits1 = 0;
                this.residualBits2 = 0;
            }
        }
    }
}
