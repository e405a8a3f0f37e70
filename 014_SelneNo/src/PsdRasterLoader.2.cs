/*
 * Reads the channel planes of a PSD image from a shared stream and delivers them as ARGB32 ints or
 * raw bytes to loader callbacks. Subclasses supply DecodeRow, which fills a buffer and reports how
 * many bytes are read and valid. ReadArgb32Pixels walks the rectangle through that buffer with
 * bitmapDecoderBase, skips bytes outside it, and converts Lab, CMYK or profiled RGB to RGB through
 * ICC profile streams. LoadRawData decodes each plane and interleaves them. Buffer cursors persist
 * between calls under the stream's SyncRoot lock, and ReadArgb32Pixels delivers to the loader that
 * LoadPartialArgb32Pixels stored.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.Multithreading;
using SelneNo.Sources;

[Label]
internal abstract partial class PsdRasterLoader
    : StreamRasterReader, PsdImage, ITimedSource2, IPixelSource,
        IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Writes each decoded channel into the int pixel array. For Lab, CMYK and profiled RGB it must
    /// also be a PixelConverter, so that the channel bytes can be pulled back out.
    /// </summary>
    private readonly IPixelTransform bitmapDecoderBase;
    /// <summary>
    /// True for 1-bit images whose width is not a multiple of 8, so each row ends inside a padded
    /// byte. Example: width 10 needs 2 bytes per row, with 6 padding bits.
    /// </summary>
    private readonly bool isBitMap;
    private readonly RawDataSettings rawDataSettings = new RawDataSettings();
    /// <summary>
    /// Number of channel planes decoded per request: the channel count capped at 4 for RGB, CMYK
    /// and Lab, otherwise 1. Example: 5-channel CMYK decodes 4.
    /// </summary>
    private readonly int lineDecodeCount;
    private readonly ExtendedLoadOptions psdLoadOptions;

    private IPartialArgb32PixelLoader rasterImagePartialArgb32PixelLoader;

    /// <summary>
    /// Buffer filled by DecodeRow. readBytesCount is the cursor in it, dataOffset is its start, and
    /// dataEnsuredLength is the valid length kept with dataRectangle.
    /// </summary>
    private byte[] dataBytes;

    private int readBytesCount;
    private int dataOffset;
    private int dataEnsuredLength;

    /// <summary>
    /// One-row region whose bytes are still in dataBytes after the last read; Empty means nothing
    /// is cached.
    /// </summary>
    private Rectangle dataRectangle = Rectangle.Empty;

    private StreamSource cmykStreamSource;
    private StreamSource rgbStreamSource;

    /// <summary>
    /// Passed through to the ICC converters used for CMYK and RGB conversion.
    /// </summary>
    private object iccTransformLocker;
    private ColorTransformContext iccTransform;

    protected abstract void DecodeRow(Point topLeft, Point bottomRight, int index, byte[] data, int offset, out int readBytes, out int ensuredLength);

    internal PsdRasterLoader(StreamContainer psdStreamContainer, long imageOffset, PsdHeader imageHeaderInfo, IPixelTransform bitmapDecoderBase, StreamSource cmykStreamSource, StreamSource rgbStreamSource, LoadOptions loadOptions)
        : base(psdStreamContainer, imageOffset, imageHeaderInfo)
    {
        this.bitmapDecoderBase = bitmapDecoderBase;
        this.isBitMap = imageHeaderInfo.GetBitsPerChannel() == 1 && imageHeaderInfo.GetWidth() % 8 != 0;

        this.cmykStreamSource = cmykStreamSource;
        this.rgbStreamSource = rgbStreamSource;
        switch (this.GetHeader().GetColorMode())
        {
            case ColorModes.Rgb:
            case ColorModes.Cmyk:
            case ColorModes.Lab:
                lineDecodeCount = Math.Min((int)this.GetHeader().GetChannelCount(), 4);
                break;
            default:
                lineDecodeCount = 1;
                break;
        }
        // Line size is the image width times the header format's channel count.
        rawDataSettings.LineSize = this.GetHeader().GetWidth() * this.GetHeader().GetPixelDataFormat().ChannelsCount;
        rawDataSettings.PixelDataFormat = this.GetHeader().GetPixelDataFormat();

        // Options are applied only when supplied.
        if (loadOptions != null)
        {
            this.OnLoad(loadOptions);
            this.ProcessLoadOptions(loadOptions);
        }

        // Accepts only ExtendedLoadOptions or exactly LoadOptions; any other subclass throws. The
        // check runs only after OnLoad and ProcessLoadOptions have already run with those options.
        psdLoadOptions = loadOptions as ExtendedLoadOptions;
        if (psdLoadOptions == null && loadOptions != null && loadOptions.GetType() != typeof(LoadOptions))
        {
            throw new PsdImageException("Argument is not valid: psdLoadOptions.");
        }
    }
    /// <summary>
    /// Indicates that CMYK raw data loading is available.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            return GetHeader() != null && GetHeader().GetColorMode() == ColorModes.Cmyk;
        }
    }

    /// <summary>
    /// Gets the raw data settings.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get
        {
            return rawDataSettings;
        }
    }

    #region IRasterImageRawDataLoader Members
    public StreamSource GetCmykSource()
    {
        return cmykStreamSource;
    }

    public void SetCmykSource(StreamSource value)
    {
        this.cmykStreamSource = value;
    }

    public StreamSource GetRgbSource()
    {
        return rgbStreamSource;
    }

    public void SetRgbSource(StreamSource value)
    {
        rgbStreamSource = value;
    }

    /// <summary>
    /// Lab never counts, because only CMYK and RGB are checked.
    /// </summary>
    public bool HasSeparateSources()
    {
        return this.GetHeader().GetColorMode() == ColorModes.Cmyk && this.GetCmykSource() != null
            || this.GetHeader().GetColorMode() == ColorModes.Rgb && this.GetRgbSource() != null;
    }

    /// <summary>
    /// CMYK falls back to the embedded input profile, and RGB and Lab fall back to the embedded
    /// output profile. Any other colour mode returns null.
    /// </summary>
    public StreamSource GetSourceForMode()
    {
        StreamSource sourceStreamIcc = null;
        switch (this.GetHeader().GetColorMode())
        {
            case ColorModes.Cmyk:
                sourceStreamIcc = this.GetCmykSource() ?? EmbeddedResources3.OpenInputProfileSource();
                break;
            case ColorModes.Rgb:
            case ColorModes.Lab:
                sourceStreamIcc = this.GetRgbSource() ?? EmbeddedResources3.OpenOutputProfileSource();
                break;
        }
        return sourceStreamIcc;
    }

    /// <summary>
    /// Gets the destination stream ICC streamSource.
    /// </summary>
    /// <returns>Destination ICC streamSource.</returns>
    public StreamSource GetFallbackSource()
    {
        return EmbeddedResources3.OpenOutputProfileSource();
    }

    /// <summary>
    /// Changes the caller's settings object: its PixelDataFormat is replaced by the header's format
    /// after the requested format is saved. The field's LineSize follows the requested format's
    /// channel count.
    /// </summary>
    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader loader)
    {
        PixelDataFormat originalPixelDataFormat = rawDataSettings.PixelDataFormat;
        this.rawDataSettings.LineSize = this.GetHeader().GetWidth() * originalPixelDataFormat.ChannelsCount;
        rawDataSettings.PixelDataFormat = this.GetHeader().GetPixelDataFormat();
        lock (GetStream().SyncRoot)
        {
            GetStream().Seek(GetPosition(), SeekOrigin.Begin);

            // One buffer per decoded channel, sized rectangle width * height * bits per channel /
            // 8; a 100x10 rectangle at 8 bits gives 1000 bytes. DecodeRow runs once per channel,
            // in channel order, from the seeked position.
            byte[][] lineBuffers = new byte[lineDecodeCount][];
            for (int index = 0; index < lineDecodeCount; index++)
            {
                lineBuffers[index] = new byte[(rectangle.Width * rectangle.Height * GetHeader().GetBitsPerChannel()) / 8];

                int ensureLength;
                DecodeRow(rectangle.Location, new Point(rectangle.Right, rectangle.Bottom), index, lineBuffers[index], dataOffset, out readBytesCount, out ensureLength);
            }

            byte[] sourceBuffer = new byte[lineDecodeCount * lineBuffers[0].Length];
            bool sourceCmyk = GetHeader().GetColorMode() == ColorModes.Cmyk;
            int destIndex = 0;

            // Interleaves the planes so byte k of every channel lands together. With three
            // channels, plane bytes c0[k], c1[k] and c2[k] become sourceBuffer[3k..3k+2].
            for (int lineBufferIndex = 0; lineBufferIndex < lineBuffers[0].Length; lineBufferIndex++)
            {
                for (int lineIndex = 0; lineIndex < lineDecodeCount; lineIndex++)
                {
                    sourceBuffer[destIndex++] = lineBuffers[lineIndex][lineBufferIndex];
                }
            }

            PixelDataFormat sourceDataFormat = this.GetHeader().GetPixelDataFormat();

            // Any requested format other than CMYK or CMYKA is produced in two steps. When a CMYK
            // source is set, the data is first converted from CMYK to RGB24 through the ICC
            // profiles. It is then converted to the requested format. The intermediate and final
            // buffers are sized for the whole image.
            if (originalPixelDataFormat != PixelDataFormat.Cmyk && originalPixelDataFormat != PixelDataFormat.Cmyka)
            {
                // Should transform color space
                if (this.GetCmykSource() != null)
                {
                    byte[] destinationBuffer = new byte[3 * GetHeader().GetWidth() * GetHeader().GetHeight()];
                    PsdRasterImage2.LoadRawDataChunk(rectangle, sourceBuffer, destinationBuffer, this.GetCmykSource(), this.GetRgbSource(), PixelDataFormat.Cmyk,
                        PixelDataFormat.Rgb24Bpp, this.iccTransformLocker, this.iccTransform, this.GetHeader(), 0);
                    sourceBuffer = destinationBuffer;

                    // Transformation is done already here
                    sourceDataFormat = PixelDataFormat.Rgb24Bpp;
                }

                // Convert from source format to destination format
                PixelConverter2 dithering = PixelConverterRegistry.CreateConverter(
                    this.GetHeader().GetWidth(), this.GetHeader().GetHeight(),
                    sourceDataFormat.ChannelsCount * this.GetHeader().GetWidth(),
                    null, sourceDataFormat, rectangle, null, originalPixelDataFormat,
                    originalPixelDataFormat.ChannelsCount * this.GetHeader().GetWidth(),
                    DitheringMethods.PaletteIgnore, null, null, 0, null, this.iccTransform);

                byte[] finalBuffer = new byte[originalPixelDataFormat.ChannelsCount * this.GetHeader().GetWidth() * this.GetHeader().GetHeight()];

                dithering.Convert(rectangle, sourceBuffer, 0, finalBuffer, 0);
                sourceBuffer = finalBuffer;
            }
            else if (sourceCmyk)
            {
                // CMYK requested from CMYK data: every byte is bit-inverted, so 0x00 becomes 0xFF
                // and 0x40 becomes 0xBF. A CMYK request on non-CMYK data passes the bytes through
                // unchanged.
                for (int i = 0; i < sourceBuffer.Length; i++)
                {
                    sourceBuffer[i] = (byte)~sourceBuffer[i];
                }
            }

            // The loader receives the rectangle's bytes while the stream lock is still held.
            loader.Process(rectangle, sourceBuffer, rectangle.Location,
                new Point(rectangle.Right, rectangle.Bottom));
        }
    }

    #endregion

    #region IRasterImageArgb32PixelLoader Members

    /// <summary>
    /// Stores the loader under this object's SyncRoot, not the stream's lock used while reading,
    /// then tiles the rectangle with this instance as the processor.
    /// </summary>
    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        lock (SyncRoot)
        {
            this.rasterImagePartialArgb32PixelLoader = loader;
            RectangleTiler.ProcessRegion(rectangle, this, null);
        }
    }
    #endregion

    /// <summary>
    /// Decodes the rectangle into one int per pixel, channel by channel, converts colour where
    /// needed and hands the result to the stored loader.
    /// </summary>
    public void ReadArgb32Pixels(Rectangle rectangle)
    {
        int x;
        int y;

        int bitOffset;

        int width;

        int totalPixelCount = rectangle.Width * rectangle.Height;

        int[] resultOut = new int[totalPixelCount];

        // RGB with fewer than four decoded channels starts every pixel as opaque black
        // (Color.Black's ARGB value); other modes start from zero.
        if (GetHeader().GetColorMode() == ColorModes.Rgb && lineDecodeCount < 4)
        {
            for (int pixelIndex = 0; pixelIndex < totalPixelCount; pixelIndex++)
            {
                resultOut[pixelIndex] = (int)Color.Black.ToArgb();
            }
        }

        int imageWidth = GetHeader().GetWidth();

        // left holds the rectangle's right edge clamped to the image width, and it bounds every
        // row read.
        int left = Math.Min(rectangle.Right, imageWidth);

        int tempLeft = rectangle.Left;

        // A full-width rectangle lets one read run across row ends without capping.
        bool isSeamless = tempLeft == 0 && left == imageWidth;

        // Bits per channel sample; every byte and bit position below is derived from it.
        int group = GetHeader().GetBitsPerChannel();
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;

        lock (GetStream().SyncRoot)
        {
            GetStream().Seek(GetPosition(), SeekOrigin.Begin);

            // decode channels
            for (int channelNumber = 0; channelNumber < lineDecodeCount; channelNumber++)
            {
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringTable.GetString(1523010674));
                }

                x = rectangle.X;
                y = rectangle.Y;
                Point bottomRight = new Point(left, rectangle.Bottom);

                // If the previous call cached the row holding the start point, reading continues
                // from the buffered bytes. Otherwise readBytesCount is reset to dataOffset, which
                // equals ensuredLength and forces DecodeRow on the first pass. Either way, the
                // cache is cleared before reading.
                int lindex = 0;
                int ensuredLength = dataOffset;
                if (!dataRectangle.IsEmpty && dataRectangle.Contains(x, y))
                {
                    ensuredLength = dataEnsuredLength;
                }
                else
                {
                    readBytesCount = dataOffset;
                }

                dataRectangle = Rectangle.Empty;

                while (lindex < totalPixelCount)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringTable.GetString(1523010674));
                    }

                    if (readBytesCount >= ensuredLength)
                    {
                        DecodeRow(new Point(x, y), bottomRight, channelNumber, dataBytes, dataOffset, out readBytesCount, out ensuredLength);
                    }

                    int currentX = x;
                    // Bit position of x inside its byte: x = 5 gives 5 at 1 bit per sample and 0
                    // at 8 bits.
                    bitOffset = (currentX * group) % 8;
                    // Number of pixels the buffered bytes still hold. Example: 10 bytes left at 8
                    // bits gives 10; at 1 bit with bitOffset 5 it gives (80 - 5) / 1 = 75.
                    int possibleWidthToRead = ((ensuredLength - readBytesCount) * 8 - bitOffset) / group;
                    if (isBitMap || !isSeamless)
                    {
                        // Bitmaps and partial-width rectangles stop at the row end; only
                        // full-width, unpadded data runs on into the next row.
                        possibleWidthToRead = Math.Min(possibleWidthToRead, left - currentX);
                    }

                    // The read is also capped so it never exceeds the pixels still missing from
                    // resultOut.
                    possibleWidthToRead = Math.Min(possibleWidthToRead, totalPixelCount - lindex);
                    // Put image bytes to resultOut indexed array at once
                    bitmapDecoderBase.TransformPixels(channelNumber, resultOut, lindex, possibleWidthToRead, dataBytes, readBytesCount, bitOffset);

                    lindex += possibleWidthToRead;
                    // Advances by whole bytes consumed; a leftover partial byte is picked up again
                    // through the next bitOffset. Example: bitOffset 5 plus 7 one-bit pixels is 12
                    // bits, so one byte.
                    readBytesCount += (bitOffset + possibleWidthToRead * group) / 8;

                    // Converts the linear position back to x and y. Example: width 100, x = 90, y
                    // = 3 and 10 pixels read give position 400, so x = 0 and y = 4.
                    int pixelPosition = currentX + possibleWidthToRead + y * imageWidth;
                    x = pixelPosition % imageWidth;
                    y = pixelPosition / imageWidth;

                    // A padded bitmap row leaves a partly used last byte, which is skipped at the
                    // row end so the next row starts on a byte boundary. Example: width 10 reads
                    // 10 bits and advances 1 byte, then this skips the second byte.
                    if (isBitMap && currentX + possibleWidthToRead == imageWidth)
                    {
                        readBytesCount++;
                    }

                    // Skip the bytes of pixels that lie outside of the rectangle
                    if (lindex < totalPixelCount &&
                        !rectangle.Contains(x, y))
                    {
                        // Past the right edge, the rest of the row is skipped, the row length
                        // being ceil(width * bits / 8) bytes. Example: width 100 at 8 bits from x
                        // = 60 skips 99 - 60 + 1 = 40 bytes and moves to the next row start.
                        int skipX = x;
                        if (x >= left)
                        {
                            int beginUnloadBytes = x * group / 8;

                            int sizeToUnload = (((imageWidth - 1) * group + group - 1) / 8) - beginUnloadBytes + 1;
                            readBytesCount += sizeToUnload;

                            int skipPixelCount = imageWidth - x;
                            pixelPosition += skipPixelCount;
                            skipX = 0;
                        }

                        // Then the columns left of the rectangle are skipped: a left edge of 20 at
                        // 8 bits skips 20 bytes and 20 pixel positions.
                        if (skipX < tempLeft)
                        {
                            int beginUnloadBytesLeft = skipX * group / 8;
                            int sizeToUnloadLeft = (tempLeft * group) / 8 - beginUnloadBytesLeft;

                            readBytesCount += sizeToUnloadLeft;

                            // skip unnecessary left pixels of image row
                            pixelPosition += tempLeft;
                        }

                        x = pixelPosition % imageWidth;
                        y = pixelPosition / imageWidth;
                    }
                }

                // Try to cache decoded part of image for better performance
                if (lineDecodeCount == 1 && readBytesCount < ensuredLength)
                {
                    // Only single-channel reads are cached. The cached row starts at the current
                    // point and spans the pixels the leftover bytes hold.
                    width = (((ensuredLength - readBytesCount) * 8) - (x % 8)) / group;
                    dataRectangle = new Rectangle(x, y, width, 1);
                    dataEnsuredLength = ensuredLength;
                }
            }

            // Lab, CMYK and RGB with a separate RGB profile are converted. The channel bytes are
            // pulled back from resultOut. CMYK and RGB bytes run from the source profile to the
            // fallback output profile as RGB24, while Lab bytes are packed as they are.
            if (GetHeader().GetColorMode() == ColorModes.Lab || GetHeader().GetColorMode() == ColorModes.Cmyk
                || (GetHeader().GetColorMode() == ColorModes.Rgb && GetRgbSource() != null))
            {
                PixelConverter operation = this.bitmapDecoderBase as PixelConverter;
                if (operation == null)
                {
                    throw new PsdImageException("Call ReadArgb32Pixels is not supported for input format.");
                }

                byte[] channelsData = operation.GetPrimaryChannelsData(resultOut, 0, totalPixelCount);

                PixelDataFormat destPixelDataFormat;
                StreamContainer sourceContainer;
                StreamContainer destContainer;

                if (GetHeader().GetColorMode() != ColorModes.Lab)
                {
                    destPixelDataFormat = GetHeader().GetColorMode() == ColorModes.Cmyk ? PixelDataFormat.Cmyk : PixelDataFormat.Rgb24Bpp;
                    // Three bytes per output pixel: 40 CMYK bytes for 10 pixels give 30.
                    byte[] destData = new byte[(channelsData.Length / destPixelDataFormat.ChannelsCount) * 3];
                    var sourceStream = GetSourceForMode().Stream;
                    var destStream = GetFallbackSource().Stream;

                    sourceContainer = new StreamContainer(sourceStream);
                    destContainer = new StreamContainer(destStream);

                    try
                    {
                        PixelConverterBase ditheringTransformOperation = new PixelConverterBase();
                        ditheringTransformOperation.Initialize(rectangle.Width, rectangle.Height,
                            destPixelDataFormat.ChannelsCount * rectangle.Width, null,
                            destPixelDataFormat, rectangle, null, PixelDataFormat.Rgb24Bpp,
                            PixelDataFormat.Rgb24Bpp.ChannelsCount * rectangle.Width,
                            DitheringMethods.PaletteIgnore,
                            null, null, 0, this.iccTransformLocker, this.iccTransform);
                        ditheringTransformOperation.EncodeStreams(sourceContainer, destContainer, true, true);
                        ditheringTransformOperation.Convert(rectangle, channelsData, 0, destData, 0);
                    }
                    finally
                    {
                        // Both containers go back to the shared cache even when the conversion
                        // throws.
                        ImageStreamCache container = (ImageStreamCache)ImageStreamCache.GetInstance();

                        container.ReleaseContainer(sourceContainer);
                        container.ReleaseContainer(destContainer);
                    }
                    channelsData = destData;
                }
                // convert from image source format to image destination format
                for (int pixelIndex = 0; pixelIndex < totalPixelCount; pixelIndex++)
                {
                    // Packs each RGB triple into an opaque ARGB int: (0x12, 0x34, 0x56) becomes
                    // 0xFF123456.
                    int channelsDataPixelIndex = pixelIndex * PixelDataFormat.Rgb24Bpp.ChannelsCount;
                    resultOut[pixelIndex] = (int)Color.Black.ToArgb() |
                                               (channelsData[channelsDataPixelIndex++] << 16) |
                                               (channelsData[channelsDataPixelIndex++] << 8) |
                                               (channelsData[channelsDataPixelIndex]);
                }
            }

            // The stored loader is used unless thumbnail reading swaps it below. It receives the
            // pixels with the bottom-right corner at the width-clamped right edge.
            IPartialArgb32PixelLoader loader = rasterImagePartialArgb32PixelLoader;
            bool wereWrappersCreated = false;
            // When reading thumbnails, transparent-colour wrappers are bypassed. A
            // TransparentColorPixelLoader is replaced by its inner loader. A LoaderDecorator
            // around one is rebuilt around that inner loader.
            if (psdLoadOptions != null && psdLoadOptions.IsReadThumbnails())
            {
                TransparentColorPixelLoader sourceRasterCache = rasterImagePartialArgb32PixelLoader as TransparentColorPixelLoader;
                if (sourceRasterCache != null)
                {
                    loader = sourceRasterCache.GetInnerLoader();
                }

                LoaderDecorator sparseLoader = rasterImagePartialArgb32PixelLoader as LoaderDecorator;
                if (sparseLoader != null)
                {
                    TransparentColorPixelLoader wrappedSourceRasterCache = sparseLoader.GetInnerLoader() as TransparentColorPixelLoader;
                    if (wrappedSourceRasterCache != null)
                    {
                        loader = new LoaderDecorator(
                            sparseLoader.GetInterestingRectangle(), rectangle, wrappedSourceRasterCache.GetInnerLoader());
                        wereWrappersCreated = true;
                    }
                }
            }

            // Invoke all Argb32PixelLoader
            loader.Process(rectangle, resultOut, rectangle.Location, new Point(left, rectangle.Bottom));
            // Only a decorator built here is disposed; the stored loader is left alone.
            if (wereWrappersCreated && loader is IDisposable)
            {
                ((IDisposable)loader).Dispose();
            }
        }
    }

    /// <summary>
    /// Empty hook that subclasses may override.
    /// </summary>
    protected virtual void OnDecodingStarted()
    {
    }
}
