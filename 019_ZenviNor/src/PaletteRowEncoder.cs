/*
 * Writes TIFF sample rows to an IPanelView and picks the concrete row codec for a TIFF directory.
 * The nested TiffDecoderBase takes a caller's int or byte array and feeds it in batches through
 * the abstract Decode(array, offset, count) into a shared working Buffer. Each time Buffer fills
 * or the current strip runs out, Buffer goes to the view, after an optional YCbCr tile step and a
 * 16-bit byte swap. Buffer, BufferOffset, BitOffset, RemainingBytes and the row counters carry
 * over from batch to batch, so batches must run in order. CreateDecoder chooses a subclass from
 * bits per sample, photometric interpretation and predictor; CreateFallbackDecoder only covers
 * CMYK export.
 */
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Tiff.Enums;
using System;

internal abstract partial class PaletteRowEncoder : PixelWriter3
{
    /// <summary>
    /// Class that expose abstract reader for TIFF records.
    /// </summary>
    internal abstract partial class TiffDecoderBase : DisposableObject
    {
        /// <summary>
        /// Cache this instance is evicted from when it is disposed; see ReleaseManagedResources.
        /// </summary>
        protected readonly CacheNode Host;
        /// <summary>
        /// Samples per row. It is multiplied by the strip's row count to reload RemainingBytes, and
        /// divided into a batch count to get YCbCr scanlines.
        /// </summary>
        protected int RowSize;
        /// <summary>
        /// Samples still expected before the current strip is complete. Every batch is capped by it
        /// and subtracted from it, and reaching 0 flushes Buffer and reloads it for the next strip.
        /// </summary>
        protected long RemainingBytes;
        /// <summary>
        /// Working buffer that batches fill and that is handed to the view when it is full or the
        /// strip ends.
        /// </summary>
        protected byte[] Buffer;
        /// <summary>
        /// Byte index in Buffer where filling continues; reset to 0 after every flush.
        /// </summary>
        protected int BufferOffset;
        /// <summary>
        /// Bit position inside Buffer[BufferOffset], counting down: 7 means no bit of that byte is
        /// used yet, and (7 - BitOffset) bits are taken, so BitOffset 4 means 3 bits are used.
        /// </summary>
        protected int BitOffset;
        protected TiffImageOptions Directory;
        /// <summary>
        /// Image rows not yet closed out by Resize; each finished strip subtracts up to stripRows
        /// from it.
        /// </summary>
        private int remainingRows;
        /// <summary>
        /// Bit width that turns free bits in Buffer into a count of samples that still fit.
        /// </summary>
        private int bitsPerSample;
        /// <summary>
        /// Rows per strip; the last strip can be shorter because remainingRows caps it.
        /// </summary>
        private int stripRows;
        private bool isYcbcr;
        /// <summary>
        /// Consumes count elements of buffer starting at offset for one batch, working on Buffer,
        /// BufferOffset and BitOffset; callers here pass only counts that GetAvailableBytes
        /// allowed.
        /// </summary>
        protected abstract void Decode(int[] buffer, int offset, int count);
        protected TiffDecoderBase(TiffImageOptions directory, int imageWidth, int imageHeight, int scanlinesize, int readerBytesPerSample, CacheNode tiffImage) : base()
        {
            Directory = directory;
            // The YCbCr tile step on flush applies only to uncompressed-JPEG cases: JPEG and
            // old-style JPEG compression both leave isYcbcr false.
            isYcbcr = Directory.GetPhotometric() == TiffPhotometrics.Ycbcr && (Directory.GetCompression() != TiffCompressions.Jpeg && !(Directory.GetCompression() == TiffCompressions.Ojpeg));
            Host = tiffImage;
            Initialize(imageWidth, imageHeight, scanlinesize, readerBytesPerSample);
        }
        /// <summary>
        /// Read a scanline of data for specific component of pixel and insert into a buffer
        /// </summary>
        /// <param name="buffer">The buffer where we will place a readed data</param>
        /// <param name="decompressor">The view that receives the decoded rows</param>
        public void Decode(int[] buffer, IPanelView decompressor)
        {
            // Contiguous data goes to WriteContiguous and separate planes to WriteSeparate; any
            // other planar value writes nothing and raises no error.
            switch (Directory.GetPlanarConfig())
            {
                case TiffPlanarConfigs.Contiguous:
                    WriteContiguous(buffer, decompressor);
                    break;
                case TiffPlanarConfigs.Separate:
                    WriteSeparate(buffer, decompressor);
                    break;
            }
        }
        /// <summary>
        /// Read a scanline of data for specific component of pixel and insert into a buffer
        /// </summary>
        /// <param name="buffer">The buffer where we will place a readed data</param>
        /// <param name="decompressor">The view that receives the decoded rows</param>
        public void Decode(byte[] buffer, IPanelView decompressor)
        {
            // Same dispatch as the int[] overload; the byte path needs a subclass that overrides
            // Decode(byte[], int, int), or the first non-empty batch throws NotSupportedException.
            switch (Directory.GetPlanarConfig())
            {
                case TiffPlanarConfigs.Contiguous:
                    WriteContiguous(buffer, decompressor);
                    break;
                case TiffPlanarConfigs.Separate:
                    WriteSeparate(buffer, decompressor);
                    break;
            }
        }
        #region static methods
        /// <summary>
        /// Returns the smallest power-of-two exponent not below num. For example, 8 gives 3 and 5
        /// gives 3. num of 1 or less gives 0.
        /// </summary>
        protected static int CeilLog2(int num)
        {
            // Trace for num 5: ceilNum goes 1, 2, 4, 8 while bits goes 0 to 3, stopping at 8, the
            // first power not below 5.
            int bits = 0;
            int ceilNum = 1;
            while (ceilNum < num)
            {
                ceilNum <<= 1;
                bits++;
            }

            return bits;
        }
        /// <summary>
        /// Default for byte input: only subclasses that override this can accept byte arrays.
        /// </summary>
        protected virtual void Decode(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }
        protected override void ReleaseManagedResources()
        {
            // Leaves the cache before the base class releases its own resources.
            Host.Evict(this);
            base.ReleaseManagedResources();
        }

        #endregion
        private long GetAvailableBytes(long arg)
        {
            // Free bits left in Buffer from the current bit, divided by bits per sample, give how
            // many more samples fit. Example: length 16, offset 0, BitOffset 7 and 8 bits give 128
            // / 8 = 16; with BitOffset 3 it is (128 - 4) / 8 = 15.
            long space = (((long)Buffer.Length - BufferOffset) * 8 - (7 - BitOffset)) / bitsPerSample;
            // The batch is the smallest of what the caller still has, what Buffer can take and
            // what the strip still needs; 0 ends the caller's loop.
            return Math.Min(Math.Min(arg, space), RemainingBytes);
        }
        private void WriteContiguous(object bufferObj, IPanelView decompressor)
        {
            // Exactly one cast succeeds for an int[] or a byte[]; anything else, including null,
            // throws below.
            int[] stripArray = bufferObj as int[];
            byte[] stripArrayByte = bufferObj as byte[];
            long stripInuitByteCount, addedSampleCount = 0;
            int i;
            if (stripArray == null && stripArrayByte == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923764696));
            }
            // The caller's array length bounds the whole call; addedSampleCount tracks how much of
            // it has been consumed so far.
            long bufferElementsCount = (stripArray == null ? stripArrayByte.Length : stripArray.Length);
            long workingBufferSize = Buffer.Length;
            // Only the first component's bit depth decides whether the 16-bit byte swap below
            // runs.
            int precision = Directory.GetBitsPerSample()[0];
            TiffByteOrder byteOrder = Directory.GetByteOrder();
            stripInuitByteCount = GetAvailableBytes(bufferElementsCount - addedSampleCount);
            // Ends when the caller's array is used up, or when the last strip is done and
            // RemainingBytes reloads to 0.
            while (stripInuitByteCount > 0)
            {
                if (stripArray != null)
                {
                    Decode(stripArray, (int)addedSampleCount, (int)stripInuitByteCount);
                }
                else
                {
                    Decode(stripArrayByte, (int)addedSampleCount, (int)stripInuitByteCount);
                }
                addedSampleCount += stripInuitByteCount;
                RemainingBytes -= stripInuitByteCount;
                // Room left after this batch; 0 means Buffer is full and must be flushed even
                // though the strip is not finished.
                long nextInputSize = ((workingBufferSize - BufferOffset) * 8 - (7 - BitOffset)) / bitsPerSample;
                if (RemainingBytes == 0 || nextInputSize == 0)
                {
                    // A partly filled last byte still holds data, so the offset moves past it to
                    // include it in the written length.
                    if (RemainingBytes == 0 && BitOffset != 7)
                    {
                        BufferOffset++;
                    }

                    // The written length is BufferOffset bytes of Buffer unless the YCbCr step
                    // replaces both the array and the length.
                    byte[] tmpProcessed = Buffer;
                    int tmpProcessedLength = BufferOffset;
                    if (isYcbcr)
                    {
                        // The scanline count comes from the last batch only: a batch of 300
                        // samples with RowSize 100 gives 3.
                        int scanlines = (int)(stripInuitByteCount / RowSize);
                        TiffTileLayout processed = TiffTileLayout.CreateReader(Directory, RowSize, scanlines);
                        tmpProcessed = processed.ReadTiles(Buffer);
                        tmpProcessedLength = tmpProcessed.Length;
                    }
                    // 16-bit little-endian output has each byte pair swapped in place before
                    // writing, so bytes 0x34, 0x12 become 0x12, 0x34.
                    if (precision == 16 && byteOrder == TiffByteOrder.LittleEndian)
                    {
                        for (i = 0; i < tmpProcessedLength; i += 2)
                        {
                            byte memory = tmpProcessed[i];
                            tmpProcessed[i] = tmpProcessed[i + 1];
                            tmpProcessed[i + 1] = memory;
                        }
                    }

                    decompressor.Write(tmpProcessed, tmpProcessedLength);

                    // Strip finished: the view is resized by this strip's rows and the next budget
                    // is set. With RowSize 100, stripRows 4 and remainingRows 10, the steps are
                    // Resize(4), 6 rows left and 400 samples; then Resize(4), 2 and 200; then
                    // Resize(2), 0 and 0, which ends writing.
                    if (RemainingBytes == 0)
                    {
                        // return the last empty rows to zero
                        int scanCount = Math.Min(remainingRows, stripRows);
                        decompressor.Resize(scanCount);
                        remainingRows -= scanCount;
                        RemainingBytes = RowSize * Math.Min(remainingRows, stripRows);
                        // The next strip starts on a fresh byte.
                        BitOffset = 7;
                    }
                    else if (BufferOffset > 0 && BufferOffset < workingBufferSize && BitOffset < 7)
                    {
                        // Buffer filled in the middle of a byte: that byte moves to the front so
                        // its used bits carry into the next batch, matching the offset reset to 0
                        // with BitOffset kept.
                        Buffer[0] = Buffer[BufferOffset];
                    }
                    // Every flush restarts filling at the start of Buffer.
                    BufferOffset = 0;
                }
                stripInuitByteCount = GetAvailableBytes(bufferElementsCount - addedSampleCount);
            }
        }
        /// <summary>
        /// Writes each component as its own plane. For every component the caller's array is read
        /// again from the start, and on each flush only that component's bits are pulled out of
        /// Buffer into readSample and written.
        /// </summary>
        private void WriteSeparate(object bufferObj, IPanelView decompressor)
        {
            int[] stripArray = bufferObj as int[];
            byte[] stripArrayByte = bufferObj as byte[];
            IRefreshable scanlineDecoder = decompressor as IRefreshable;

            if (decompressor == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923764711));
            }

            if (stripArray == null && stripArrayByte == null)
            {
                throw new ArgumentNullException(ResourceStrings2.GetString(-923764242));
            }

            // Separate planes need the view to support Refresh, which runs before each component;
            // views without it are rejected with the compression named in the message.
            if (scanlineDecoder == null)
            {
                throw new TiffImageException(
                    string.Format(ResourceStrings2.GetString(-923764257), Directory.GetCompression()));
            }

            int i, j;
            int cursor;
            long sampleCount, space, stripInnerByteCount;
            byte[] readSample;
            int n, m, s0, s1;
            int destinationPosition, precision;
            // State is captured before the loop so every component re-initialises with the same
            // values, even though the loop changes remainingRows and RemainingBytes.
            int readerBytesPerSample = bitsPerSample;
            int currentReaderSize = RowSize;
            int currentImageHeightPhoto = stripRows;
            int workingImageHeight = remainingRows;
            int componentCount = Directory.GetBitsPerSample().Length;
            int bitsPerPixel = Directory.GetBitsPerPixel();
            TiffByteOrder byteOrder = Directory.GetByteOrder();

            // One component's share of Buffer: a 300-byte Buffer with 3 components gives 100
            // bytes.
            readSample = new byte[Buffer.Length / componentCount];

            destinationPosition = 0;
            for (j = 0; j < componentCount; j++)
            {
                precision = Directory.GetBitsPerSample()[j];
                Initialize(currentReaderSize, workingImageHeight, currentImageHeightPhoto, readerBytesPerSample);
                scanlineDecoder.Refresh();
                // The cursor restarts at 0, so the same caller array is consumed once per
                // component.
                cursor = 0;
                sampleCount = (stripArray == null ? stripArrayByte.Length : stripArray.Length);
                space = Buffer.Length;
                stripInnerByteCount = GetAvailableBytes(sampleCount - cursor);
                while (stripInnerByteCount > 0)
                {
                    if (stripArray != null)
                    {
                        Decode(stripArray, (int)cursor, (int)stripInnerByteCount);
                    }
                    else
                    {
                        Decode(stripArrayByte, (int)cursor, (int)stripInnerByteCount);
                    }
                    cursor += (int)stripInnerByteCount;
                    RemainingBytes -= stripInnerByteCount;
                    // Same full-buffer test as the contiguous path.
                    long nextInputSize = ((space - BufferOffset) * 8 - (7 - BitOffset)) / bitsPerSample;
                    if (RemainingBytes == 0 || nextInputSize == 0)
                    {
                        if (RemainingBytes == 0 && BitOffset != 7)
                        {
                            BufferOffset++;
                        }
                        s0 = destinationPosition;
                        s1 = 0;
                        // One sample per batch element: precision bits read at s0, which steps by
                        // bitsPerPixel, are packed at s1, which steps by precision. With
                        // bitsPerPixel 24 and precision 8, reads start at 0, 24 and 48, and writes
                        // at 0, 8 and 16.
                        for (m = 0; m < stripInnerByteCount; m++)
                        {
                            BitCopier.Copy(Buffer, s0, readSample, s1, precision);
                            s0 += bitsPerPixel;
                            s1 += precision;
                        }
                        // destinationPosition grows by precision after every flush, moving where
                        // the next extraction starts in Buffer.
                        destinationPosition += precision;
                        byte[] tmpProcessed = readSample;
                        // Bytes of packed samples, rounded up: 10 samples of 12 bits give (120 +
                        // 7) / 8 = 15, and 10 samples of 3 bits give 37 / 8 = 4.
                        int tmpProcessedLength = (int)((stripInnerByteCount * precision + 7) / 8);
                        if (isYcbcr)
                        {
                            // Only components 1 and 2, the Cb and Cr planes of YCbCr, go through
                            // ReduceTiles; the Y plane is written as extracted.
                            if (j == 1 || j == 2)
                            {
                                int scanlines = (int)(stripInnerByteCount / RowSize);
                                TiffTileLayout processed = new TiffTileLayout(Directory, RowSize, scanlines);
                                tmpProcessed = processed.ReduceTiles(readSample);
                                tmpProcessedLength = tmpProcessed.Length;
                            }
                        }
                        if (precision == 16 && byteOrder == TiffByteOrder.LittleEndian)
                        {
                            for (i = 0; i < tmpProcessedLength; i += 2)
                            {
                                byte memory = tmpProcessed[i];
                                tmpProcessed[i] = tmpProcessed[i + 1];
                                tmpProcessed[i + 1] = memory;
                            }
                        }

                        decompressor.Write(tmpProcessed, tmpProcessedLength);
                        // Same strip bookkeeping as the contiguous path, applied per component.
                        if (RemainingBytes == 0)
                        {
                            // return the last empty rows to zero
                            n = Math.Min(remainingRows, stripRows);
                            decompressor.Resize(n);
                            remainingRows -= n;
                            RemainingBytes = RowSize * Math.Min(remainingRows, stripRows);
                            BitOffset = 7;
                        }
                        else if (BufferOffset > 0 && BufferOffset < space && BitOffset < 7)
                        {
                            Buffer[0] = Buffer[BufferOffset];
                        }
                        BufferOffset = 0;
                    }
                    stripInnerByteCount = GetAvailableBytes(sampleCount - cursor);
                }
            }
        }
    }
    /// <summary>
    /// Base for per-sample codecs. It passes a scan line size of 1, sets RemainingBytes to the
    /// image width, and keeps four carry bytes that subclasses clear through ResetCarryIfDone.
    /// </summary>
    private abstract class TiffSampleDecoderBase : TiffDecoderBase
    {
        protected byte PixelCarry0;
        protected byte PixelCarry1;
        protected byte PixelCarry2;
        protected byte PixelCarry3;
        protected TiffSampleDecoderBase(TiffImageOptions directory, int imageWidth, int imageHeight, int bitsPerSample, CacheNode tiffImage) : base(directory, imageWidth, imageHeight, 1, bitsPerSample, tiffImage)
        {
            // Init line buffer
            RemainingBytes = imageWidth;
        }
        /// <summary>
        /// Clears all four carry bytes only when pos equals RemainingBytes, as with pos 100 and
        /// RemainingBytes 100; any other pos keeps them.
        /// </summary>
        protected void ResetCarryIfDone(int pos)
        {
            // decompressed whole line
            if (RemainingBytes - pos == 0)
            {
                // Clear old data
                PixelCarry3 = 0x00;
                PixelCarry0 = 0x00;
                PixelCarry1 = 0x00;
                PixelCarry2 = 0x00;
            }
        }
    }
    /// <summary>
    /// Picks the codec by component count first, then by bit depths, photometric interpretation and
    /// predictor; a combination that matches no branch throws a TiffImageException listing the bit
    /// depths.
    /// </summary>
    protected static TiffDecoderBase CreateDecoder(TiffImageOptions directory, int imageWidth, int imageHeight, int scanlinesize, CacheNode tiffImage)
    {
        TiffDecoderBase rec = null;
        var bitsPerSample = directory.GetBitsPerSample();
        var bitsPerPixel = directory.GetBitsPerPixel();
        // Missing BitsPerSample is rejected before anything else is read.
        if (bitsPerSample == null)
        {
            throw new TiffImageException(ResourceStrings2.GetString(-923764366));
        }

        var photo = directory.GetPhotometric();

        if (bitsPerSample.Length == 1)
        {
            // Compressed bi-level or palette color images have a palette.
            IColorPalette colorPalette = directory.GetColorPalette();

            // bi-level or palette color image should have Color Table!
            if (photo == TiffPhotometrics.Palette)
            {
                // Palette images must carry their own color table; no default is built for them.
                if (colorPalette == null)
                {
                    throw new TiffImageException(ResourceStrings2.GetString(-923764442));
                }
            }
            // make default palette if we have bi-level image else if not Palette Color ot RGBPalette
            else
            {
                // Other single-component images get a generated palette for depths 1, 4, 8 and 16;
                // any other depth keeps whatever GetColorPalette returned.
                switch (bitsPerSample[0])
                {
                    case 1:
                        // 1-bpp: 0 is black, 1 is white
                        if (photo == TiffPhotometrics.MinIsBlack)
                        {
                            // MinIsBlack maps index 0 to black and 1 to white; every other
                            // photometric value gets the reverse order.
                            colorPalette = new ColorPalette(new int[] { ColorUtilities.GetBlackArgb(), ColorUtilities.GetWhiteArgb() });
                        }
                        // 1-bpp: 0 is white, 1 is black
                        else
                        {
                            colorPalette = new ColorPalette(new int[] { ColorUtilities.GetWhiteArgb(), ColorUtilities.GetBlackArgb() });
                        }
                        break;
                    case 4:
                        // make gray palette for 4 bit per pixel indexed images
                        colorPalette = PaletteFactory3.CreateMonochrome8Palette(photo == TiffPhotometrics.MinIsWhite);
                        break;
                    case 8:
                    case 16:
                        // make gray palette for 8 bit per pixel and 16 bit per pixel indexed images
                        colorPalette = PaletteFactory3.CreateMonochrome4Palette(photo == TiffPhotometrics.MinIsWhite);
                        break;
                }
            }

            // The horizontal predictor is checked before the plain bit-depth switch, so 8- and
            // 16-bit images that use it never reach that switch.
            if (bitsPerSample[0] == 8 && directory.GetPredictor() == TiffPredictor.Horizontal)
            {
                rec = new Horizontal8BitGrayDecoder(directory, imageWidth, imageHeight, colorPalette, tiffImage);
            }
            else if (bitsPerSample[0] == 16 && directory.GetPredictor() == TiffPredictor.Horizontal) //16 bit per color without padding
            {
                rec = new Horizontal16BitGrayDecoder(directory, imageWidth, imageHeight, scanlinesize, colorPalette, tiffImage);
            }
            else
            {
                // Depths other than 1, 4, 8 and 16 leave rec null and end in the exception below.
                switch (bitsPerSample[0])
                {
                    case 1:
                        rec = new Bit1GrayDecoder(directory, imageWidth, imageHeight, scanlinesize, colorPalette, tiffImage);
                        break; // image is bilevel
                    case 4:
                        rec = new Bit4GrayDecoder(directory, imageWidth, imageHeight, scanlinesize, colorPalette, tiffImage);
                        break; // 4bit image
                    case 8:
                        rec = new Byte8GrayDecoder(directory, imageWidth, imageHeight, scanlinesize, colorPalette, tiffImage);
                        break; // 8bit image
                    case 16:
                        // 16-bit palette images and 16-bit images without a palette use different
                        // codecs.
                        if (photo == TiffPhotometrics.Palette)
                        {
                            rec = new PalettePairEncoder(directory, imageWidth, imageHeight, scanlinesize, colorPalette, tiffImage);
                        }
                        // 16bit image without predictor
                        else
                        {
                            rec = new PaletteIndex16ShiftEncoder(directory, imageWidth, imageHeight, scanlinesize, colorPalette, tiffImage);
                        }
                        break; // 16bit image
                }
            }
        }
        else if (bitsPerSample.Length == 3)
        {
            // Three components need 8,8,8 or 16,16,16: 16-bit is accepted only for RGB, and 8-bit
            // only for RGB or YCbCr.
            if (bitsPerSample[0] == 8 && bitsPerSample[1] == 8 && bitsPerSample[2] == 8)
            {
                if (photo == TiffPhotometrics.Rgb)
                {
                    if (directory.GetPredictor() == TiffPredictor.Horizontal)  // RGB horizontal
                    {
                        rec = new DeltaRgbEncoder(directory, imageWidth, imageHeight, tiffImage);
                    }
                    else   // RGB without predictor
                    {
                        rec = new AlphaBlendedBgrEncoder(directory, imageWidth, imageHeight, scanlinesize, tiffImage);
                    }
                }
                else if (photo == TiffPhotometrics.Ycbcr)
                {
                    if (directory.GetPredictor() == TiffPredictor.Horizontal) // 8 bit image with predictor
                    {
                        rec = new DitheredRgbEncoder(imageWidth, imageHeight, bitsPerPixel, directory, tiffImage);
                    }
                    else // 8 bit image without predictor
                    {
                        rec = new LookupRgbEncoder(imageWidth, imageHeight, scanlinesize, directory, tiffImage);
                    }
                }
            }
            else if (bitsPerSample[0] == 16 && bitsPerSample[1] == 16 && bitsPerSample[2] == 16 && photo == TiffPhotometrics.Rgb)
            {
                if (directory.GetPredictor() == TiffPredictor.Horizontal) // 16 bit image with predictor
                {
                    rec = new DeltaRgb16Encoder(directory, imageWidth, imageHeight, scanlinesize, tiffImage);
                }
                else // 16 bit image without predictor
                {
                    rec = new Rgb16Decoder(directory, imageWidth, imageHeight, scanlinesize, tiffImage);
                }
            }
        }
        else if (bitsPerSample.Length == 4 && photo == TiffPhotometrics.Separated) //CMYK images
        {
            // For CMYK with exactly four components, the directory itself has its alpha storage
            // set to Unspecified before the codec is built.
            directory.SetAlphaStorage(TiffAlphaStorage.Unspecified);
            rec = new CompressedEncoder(directory, imageWidth, imageHeight, scanlinesize, tiffImage);
        }
        else if (bitsPerSample.Length >= 4) //some additional components
        {
            // all bitsPerSample are 8
            bool bitsPerSampleAre8 = true;
            // Reached by four components that are not Separated, or by five or more. The flag is
            // reused for the 16-bit test, and all-8 and all-16 cannot both hold, so at most one
            // codec is created here.
            foreach (ushort bits in bitsPerSample)
            {
                if (bits != 8)
                {
                    bitsPerSampleAre8 = false;
                    break;
                }
            }
            if (bitsPerSampleAre8 == true)
            {
                if (directory.GetPredictor() == TiffPredictor.Horizontal)//8 bit image with predictor
                {
                    rec = new DeltaArgbEncoder(directory, imageWidth, imageHeight, bitsPerPixel, bitsPerSample.Length, tiffImage);
                }
                else//8 bit image without predictor
                {
                    rec = new Argb32Encoder(directory, imageWidth, imageHeight, scanlinesize, bitsPerSample.Length, bitsPerPixel, tiffImage);
                }
            }

            // all bitsPerSample are 16
            bitsPerSampleAre8 = true;
            foreach (ushort bits in bitsPerSample)
            {
                if (bits != 16)
                {
                    bitsPerSampleAre8 = false;
                    break;
                }
            }
            if (bitsPerSampleAre8 == true)
            {
                if (directory.GetPredictor() == TiffPredictor.Horizontal)//16 bit image with predictor
                {
                    rec = new DeltaRgbaEncoder(directory, imageWidth, imageHeight, scanlinesize, bitsPerPixel, bitsPerSample.Length, tiffImage);
                }
                else//16 bit image without predictor
                {
                    rec = new Planar16Decoder(directory, imageWidth, imageHeight, scanlinesize, bitsPerSample.Length, bitsPerPixel, tiffImage);
                }
            }
        }
        // The error text joins the depths with a separator; depths 8, 8, 12 give prefix, 8,
        // separator, 8, separator, 12, suffix.
        if (rec == null)
        {
            string arr = ResourceStrings2.GetString(-923764454);
            for (int ind = 0; ind < bitsPerSample.Length; ind++)
            {
                arr += bitsPerSample[ind];
                if (ind < bitsPerSample.Length - 1)
                {
                    arr += ResourceStrings2.GetString(-923333588);
                }
            }
            arr += ResourceStrings2.GetString(-923764025);
            throw new TiffImageException(arr);
        }
        return rec;
    }
    /// <summary>
    /// Only Separated images whose export settings equal one of the two CMYK settings get a codec;
    /// everything else throws NotSupportedException.
    /// </summary>
    protected static TiffDecoderBase CreateFallbackDecoder(TiffImageOptions directory, int imageWidth, int imageHeight, int scanlinesize, RenderOptions6 codecMethod, CacheNode tiffImage)
    {
        var photo = directory.GetPhotometric();

        if (photo == TiffPhotometrics.Separated)
        {
            if (codecMethod.GetExportSettings() == ColorValue.GetCmyk() || codecMethod.GetExportSettings() == ColorValue.GetCmykDefault())
            {
                return new CmykAlphaConverter(directory, imageWidth, imageHeight, scanlinesize, codecMethod, tiffImage);
            }
        }
        throw new NotSupportedException(ResourceStrings2.GetString(-923764023));
    }
}
