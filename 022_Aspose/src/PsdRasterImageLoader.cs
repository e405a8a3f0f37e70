/*
 * Decodes a PSD image's pixel planes region by region and hands each decoded region to a partial
 * loader supplied by the caller. EndOffset must run first, because it allocates _pattern and sets
 * _packBitsBufferSize, and both SetRegion and LoadRawData read against them.
 * LoadPartialArgb32Pixels stores the ARGB loader and passes this object, as an IRegionSetter, to
 * PixelPipeline.ProcessRegion. SetRegion decodes each channel into 32-bit pixels, converts Lab,
 * CMYK or profiled RGB through colour profiles, and forwards the result. LoadRawData returns
 * interleaved channel bytes instead. Both methods seek the shared base stream to Position while
 * holding its SyncRoot.
 */
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.ImageLoadOptions;
using Aspose.PSD.Multithreading;
using Aspose.PSD.Sources;

internal abstract partial class PsdRasterImageLoader : ChannelStreamReader, IPsdRasterLoader, ILoadable, IRegionSetter, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    private readonly IRasterBlockWriter _compression;
    /// <summary>
    /// True only for 1-bit images whose rows end in padding bits. For example, width 10 gives 10
    /// &amp; 7 = 2, so it is true, while width 16 gives false.
    /// </summary>
    private readonly bool _is1BitPerPixel;
    /// <summary>
    /// Number of planes decoded per region: up to 4 for RGB, CMYK and Lab, and 1 for every other
    /// colour mode.
    /// </summary>
    private readonly int _channelsCount;
    private readonly PsdLoadOptions _psdLoadOptions;
    private IPartialArgb32PixelLoader _partialLoader;
    /// <summary>
    /// Block buffer that ReadScanline fills with channel data. _packBitsPos is the read offset into
    /// it, and _packBitsBufferSize is its usable capacity.
    /// </summary>
    private ChunkedByteArray _pattern;
    private long _packBitsBufferSize;
    private long _packBitsPos;
    /// <summary>
    /// End of valid data in _pattern, kept when a single-channel region stops before the block is
    /// used up, so that the next region can continue from it.
    /// </summary>
    private long _renderedBlockEnd;
    private StreamSource _cmykSource;
    private StreamSource _rgbSource;
    private object _converter;
    private readonly RawDataSettings _rawDataSettings = new RawDataSettings();
    /// <summary>
    /// Where the previous single-channel SetRegion stopped inside a still-valid block. When empty,
    /// there is nothing to reuse.
    /// </summary>
    private ScanlineCursor _scanlineCursor = ScanlineCursor.CreateEmpty();

    protected abstract void ReadScanline(Point startPt, Point endPt, int channelIndex, ChunkedByteArray packBitsBufferCompressed, long packBitsBufferSize, out long packBitsPos, out long blockEnd);

    internal PsdRasterImageLoader(StreamContainer stream, long length, PsdHeader2 header, IRasterBlockWriter compression, StreamSource cmykSource, StreamSource rgbSource, LoadOptions loadOptions)
        : base(stream, length, header)
    {
        _compression = compression;
        _is1BitPerPixel = header.Depth() == 1 && (header.Width() & 7) != 0;
        this._cmykSource = cmykSource;
        this._rgbSource = rgbSource;
        ColorModes colorMode = this.Layout().ColorMode();
        if (colorMode == ColorModes.Rgb
            || colorMode == ColorModes.Cmyk
            || colorMode == ColorModes.Lab)
        {
            // The cap at 4 means an RGB image with 5 channels decodes only its first 4 planes.
            _channelsCount = System.Math.Min((int)this.Layout().ChannelCount(), 4);
        }
        else
        {
            _channelsCount = 1;
        }

        // Bytes per row in the image's own pixel format. For example, width 100 with a 4-channel
        // format gives 400.
        _rawDataSettings.LineSize = this.Layout().Width() * this.Layout().GetPixelFormat().ChannelsCount;
        _rawDataSettings.PixelDataFormat = this.Layout().GetPixelFormat();

        if (loadOptions != null)
        {
            // The options go to SetLoadOptions before the type check below runs.
            SetLoadOptions(loadOptions);
        }

        _psdLoadOptions = loadOptions as PsdLoadOptions;
        // deny usage of custom <see cref="LoadOptions"/>. if custom provided - throw exception;
        if (_psdLoadOptions == null && loadOptions != null && loadOptions.GetType() != typeof(LoadOptions))
        {
            throw new PsdImageException("Incorrect Load Options Provided, allowed values is: null, taken from 'Image.Load(...)' or 'Image.Create(...)', or 'Image.Load() { OpenRawDataStreamsMode = OpenRawDataStreamsModes.Open };'");
        }
    }

    /// <summary>
    /// Whether RawData operations available. They are available when CMYK Image type.
    /// </summary>
    public bool IsRawDataAvailable
    {
        // Also false when Layout() is null, so the check does not throw before a layout exists.
        get { return this.Layout() != null && this.Layout().ColorMode() == ColorModes.Cmyk; }
    }

    /// <summary>
    /// Gets the current raw data settings.
    /// </summary>
    public RawDataSettings RawDataSettings
    {
        get { return this._rawDataSettings; }
    }

    /// <summary>
    /// Gets Cmyk conversion profile source
    /// </summary>
    public StreamSource CmykSource()
    {
        return this._cmykSource;
    }

    /// <summary>
    /// Sets Cmyk conversion profile source
    /// </summary>
    public void ImageSource(StreamSource value)
    {
        this._cmykSource = value;
    }

    /// <summary>
    /// Gets Rgb conversion profile source
    /// </summary>
    public StreamSource RgbSource()
    {
        return this._rgbSource;
    }

    /// <summary>
    /// Sets Rgb conversion profile source
    /// </summary>
    public void MaskSource(StreamSource value)
    {
        this._rgbSource = value;
    }

    /// <summary>
    /// Checks if a conversion profile source is set for the current color mode
    /// </summary>
    /// <returns>True in case of a set source, otherwise false</returns>
    public bool HasRequiredSources()
    {
        // Lab and all other modes return false whatever sources are set.
        bool isCmykProfileSet = this.Layout().ColorMode() == ColorModes.Cmyk && this.CmykSource() != null;
        bool isRgbProfileSet = this.Layout().ColorMode() == ColorModes.Rgb && this.RgbSource() != null;

        return isCmykProfileSet || isRgbProfileSet;
    }

    /// <summary>
    /// Gets the conversion profile source for the current color mode.
    /// Returns the default profile if the custom profile is not set.
    /// </summary>
    /// <returns>StreamSource</returns>
    public StreamSource GetActiveSource()
    {
        StreamSource source = null;
        // Lab shares the RGB profile and its default. Any other mode leaves source null.
        switch (this.Layout().ColorMode())
        {
            case ColorModes.Cmyk:
                source = CmykSource() ?? EmbeddedResourceSources.CreateStreamSource();
                break;
            case ColorModes.Rgb:
            case ColorModes.Lab:
                source = RgbSource() ?? EmbeddedResourceSources.CreateAltStreamSource();
                break;
        }

        return source;
    }

    /// <summary>
    /// Gets the default destination profile source.
    /// </summary>
    /// <returns>StreamSource</returns>
    public StreamSource GetDefaultSource()
    {
        return EmbeddedResourceSources.CreateAltStreamSource();
    }

    /// <summary>
    /// Loads raw data
    /// </summary>
    /// <param name="r">The line to load.</param>
    /// <param name="settings">The raw data settings to load.</param>
    /// <param name="loader">Raw data partial loader</param>
    public void LoadRawData(Rectangle r, RawDataSettings settings, IPartialRawDataLoader loader)
    {
        PixelDataFormat targetPixelDataFormat = settings.PixelDataFormat;
        if (targetPixelDataFormat == null)
        {
            // Thrown before any stream access or buffer allocation.
            throw new System.Exception("target pixelDataFormat must be a valid object.");
        }

        // LineSize is computed from the target format's channel count, while PixelDataFormat keeps
        // the image's own format.
        this._rawDataSettings.LineSize = this.Layout().Width() * targetPixelDataFormat.ChannelsCount;
        this._rawDataSettings.PixelDataFormat = this.Layout().GetPixelFormat();

        // Holding SyncRoot stops another reader from moving the shared stream between this Seek
        // and the channel reads.
        lock (this.BaseStream().SyncRoot())
        {
            this.BaseStream().Seek(this.Position(), SeekOrigin.Begin);

            Point location = r.Location;
            Point rEnd = new Point(r.Right, r.Bottom);

            // One buffer per channel, sized as width × height × depth / 8 of the rectangle. For
            // example, a 10×4 region at depth 8 gives 40 bytes per channel.
            ChunkedByteArray[] rleBuffer = new ChunkedByteArray[this._channelsCount];
            for (int channelIndex = 0; channelIndex < this._channelsCount; channelIndex++)
            {
                rleBuffer[channelIndex] =
                    new ChunkedByteArray((long)(r.Width * r.Height * this.Layout().Depth() / 8));

                long buffersize;
                // The channels are read one after another from the same stream position onward.
                // Each call updates _packBitsPos, and the block end it returns is not used
                // afterwards.
                this.ReadScanline(
                    location,
                    rEnd,
                    channelIndex,
                    rleBuffer[channelIndex],
                    this._packBitsBufferSize,
                    out this._packBitsPos,
                    out buffersize);
            }

            // The interleaved buffer is sized from channel 0's length times the channel count.
            byte[] yccBuffer = new byte[this._channelsCount * rleBuffer[0].GetLength()];

            bool isCmyk = this.Layout().ColorMode() == ColorModes.Cmyk;

            // Merge the channel data into byte[] array
            int offset = 0;

            // Takes byte i from each channel in turn, so with four channels each pixel becomes c0,
            // c1, c2, c3, which is C, M, Y, K for a CMYK image.
            for (int i = 0; i < rleBuffer[0].GetLength(); i++)
            {
                for (int j = 0; j < this._channelsCount; j++)
                {
                    yccBuffer[offset++] = rleBuffer[j][i];
                }
            }

            PixelDataFormat pixelFormat = this.Layout().GetPixelFormat();
            // Convert Cmyk data for target color space - not for target cmyk pixel format
            if (targetPixelDataFormat != PixelDataFormat.Cmyk && targetPixelDataFormat != PixelDataFormat.Cmyka)
            {
                // Convert Cmyk data for target RGB color space
                if (this.Layout().ColorMode() == ColorModes.Cmyk
                    && this.CmykSource() != null)
                {
                    // This buffer holds 3 bytes per pixel for the whole image, not only the
                    // region.
                    var rgbData = new byte[3 * this.Layout().Width() * this.Layout().Height()];

                    // Converts through the CMYK and RGB profile sources. The pixel format then
                    // switches to Rgb24Bpp, so the next converter reads 3-channel data.
                    LayerPixelLoader.ConvertRegion(r, yccBuffer, rgbData, this.CmykSource(), this.RgbSource(), PixelDataFormat.Cmyk, PixelDataFormat.Rgb24Bpp, this._converter, this.Layout(), 0);

                    yccBuffer = rgbData;
                    pixelFormat = PixelDataFormat.Rgb24Bpp;
                }

                // Converts from the current format to the target format, using full-image strides
                // computed from each format's channel count.
                PixelConverterBase converter8Bpp = PixelConverterFactory.ConvertPixels(
                    this.Layout().Width(),
                    this.Layout().Height(),
                    pixelFormat.ChannelsCount * this.Layout().Width(),
                    null,
                    pixelFormat,
                    r,
                    null,
                    targetPixelDataFormat,
                    targetPixelDataFormat.ChannelsCount * this.Layout().Width(),
                    DitheringMethods.PaletteIgnore,
                    null,
                    null,
                    0,
                    null);

                // Output sized for the whole image in the target format. The converter writes the
                // region r into it.
                byte[] buffer = new byte[targetPixelDataFormat.ChannelsCount * this.Layout().Width() * this.Layout().Height()];
                converter8Bpp.ReadPixels(r, yccBuffer, 0, buffer, 0);

                yccBuffer = buffer;
            }
            else // CMYK data, revert zero value as ONE and vice versa
            {
                if (isCmyk)
                {
                    for (int i = 0; i < yccBuffer.Length; i++)
                    {
                        // Bitwise inversion of each byte, so 0x00 becomes 0xFF and 0x40 becomes
                        // 0xBF.
                        yccBuffer[i] = (byte)~yccBuffer[i];
                    }
                }
            }

            // The loader receives the rectangle, the final byte buffer, and the region's top-left
            // and bottom-right points.
            loader.Process(r, yccBuffer, location, rEnd);
        }
    }

    public sealed override void EndOffset()
    {
        // The block buffer is sized for the whole image. For example, 200 row bytes × 50 rows
        // gives 10000 bytes.
        long imageSizeInBytes = (long)this.RowBytes() * (long)this.Layout().Height();

        this._pattern = ByteArrayAllocator.GetAllocator(AllocationMode.Standard).Allocate(imageSizeInBytes);

        // Packbits buffer size must be adjusted if the buffer is not suitable for this image
        this._packBitsBufferSize = this._pattern.GetLength();
        if (this.Layout().Depth() > 8)
        {
            int bytesInPixel = this.Layout().Depth() / 8;
            // For depths above 8, the size is rounded down to whole pixels. At depth 16 a length
            // of 10001 becomes 10000. A buffer smaller than one pixel rounds to 0 and throws.
            this._packBitsBufferSize = (this._pattern.GetLength() / bytesInPixel) * bytesInPixel;
            if (this._packBitsBufferSize == 0)
            {
                throw new FrameworkException("Non-empty RLE pattern has 0 length");
            }
        }

        // The hook runs last, after both buffer sizes are set. The base implementation does
        // nothing.
        this.PrepareScanlines();
    }

    public void LoadPartialArgb32Pixels(Rectangle r, IPartialArgb32PixelLoader loader)
    {
        // Locks the loader's own SyncRoot, so _partialLoader cannot be replaced by another caller
        // while the pipeline runs.
        lock (this.SyncRoot())
        {
            this._partialLoader = loader;

            // The loader is passed as the region setter, with null as the third argument.
            PixelPipeline.ProcessRegion(r, this, null);
        }
    }

    public void SetRegion(Rectangle r)
    {
        // One int per pixel. RGB images with fewer than 4 channels are prefilled with alpha 0xFF,
        // so no alpha plane is needed for opaque output.
        int recLength = r.Width * r.Height;
        int[] imageData = new int[recLength];
        if (this.Layout().ColorMode() == ColorModes.Rgb && this._channelsCount < 4)
        {
            for (int i = 0; i < recLength; i++)
            {
                imageData[i] = unchecked((int)0xff000000); // no Alpha
            }
        }

        int imageWidth = this.Layout().Width();
        int rightMostPosition = System.Math.Min(r.Right, imageWidth);
        int startX = r.Left;
        // True only when the region spans full rows. In that case a run may cross the end of a row
        // instead of being clipped to the right edge.
        bool isScanline = startX == 0 && rightMostPosition == imageWidth;
        int bitsPerPixel = this.Layout().Depth();

        InterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;

        lock (this.BaseStream().SyncRoot())
        {
            this.BaseStream().Seek(this.Position(), SeekOrigin.Begin);

            // Here the variable line counts channels; it is the plane index passed to ReadScanline
            // and RenderBlock.
            for (int line = 0; line < this._channelsCount; line++)
            {
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException("Thread was interrupted while loading process");
                }

                int startXTemp = r.X;
                int curY = r.Y;
                Point endPt = new Point(rightMostPosition, r.Bottom);

                long unencodedAccumulator = 0;
                long blockRead = this._packBitsBufferSize;
                // If the cursor sits exactly at the region start, decoding resumes inside the kept
                // block. Otherwise _packBitsPos is set to the block size, so the check below
                // forces a fresh read.
                if (!this._scanlineCursor.IsEmpty() && this._scanlineCursor.IsAt(startXTemp, curY))
                {
                    blockRead = this._renderedBlockEnd;
                }
                else
                {
                    this._packBitsPos = this._packBitsBufferSize;
                }

                // Cleared straight away, so a saved cursor is reused at most once.
                this._scanlineCursor = ScanlineCursor.CreateEmpty();

                while (unencodedAccumulator < recLength)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException("Thread was interrupted while loading process");
                    }

                    // for next pattern
                    if (this._packBitsPos >= blockRead)
                    {
                        // Reads the next block starting at the current pixel, and resets both
                        // _packBitsPos and blockRead.
                        this.ReadScanline(new Point(startXTemp, curY), endPt, line, this._pattern, this._packBitsBufferSize, out this._packBitsPos, out blockRead);
                    }

                    int xPos07 = startXTemp;
                    // Bit offset of the start pixel inside its byte. At depth 1 and x 13 it is 5,
                    // and at depth 8 it is always 0.
                    int xPos07Mod8 = (xPos07 * bitsPerPixel) % 8;

                    // Pixels left in the block. For example, 100 remaining bytes at depth 8 give
                    // 100, and at depth 1 with offset 5 they give (800 − 5) / 1 = 795.
                    long actualInLength = ((blockRead - this._packBitsPos) * 8L - xPos07Mod8) / bitsPerPixel;
                    if (this._is1BitPerPixel || !isScanline)
                    {
                        // Clamps the run to the end of the row, so it never covers padding bits or
                        // columns outside the region.
                        actualInLength = System.Math.Min(actualInLength, (long)(rightMostPosition - xPos07));
                    }

                    actualInLength = System.Math.Min(actualInLength, recLength - unencodedAccumulator);

                    // Writes actualInLength pixels of this channel into imageData, starting at
                    // unencodedAccumulator.
                    _compression.RenderBlock(line, imageData, unencodedAccumulator, actualInLength, this._pattern, this._packBitsPos, xPos07Mod8);

                    unencodedAccumulator += actualInLength;
                    // Advances by whole bytes consumed: (5 + 10 × 1) / 8 = 1 byte for 10 pixels at
                    // depth 1 with offset 5.
                    this._packBitsPos += (xPos07Mod8 + actualInLength * bitsPerPixel) / 8L;
                    // Linear pixel index, split back into x and y. For example, width 100, x 90, y
                    // 2 and 20 pixels give 310, which is x 10, y 3.
                    long xPos = startXTemp + actualInLength + (curY) * imageWidth;

                    startXTemp = (int)(xPos % imageWidth);
                    curY = (int)(xPos / imageWidth);

                    // adjust pos
                    if (this._is1BitPerPixel && (xPos07 + actualInLength) == imageWidth)
                    {
                        // The division above rounds down. A 10-pixel 1-bit row from x 0 advances
                        // (0 + 10) / 8 = 1 byte, but the row occupies 2 bytes, so this skips its
                        // last, partial byte.
                        this._packBitsPos++; // bit allignment
                    }

                    // The next pixel lies outside the region, so the bytes for columns right of
                    // the region and left of startX are skipped to land on the next row's start.
                    if (unencodedAccumulator < recLength && !r.Contains(startXTemp, curY))
                    {
                        int normXPos = startXTemp;
                        // restore buffer position within the loop start
                        if (startXTemp >= rightMostPosition)
                        {
                            int leftPos = (startXTemp * bitsPerPixel) / 8;
                            int rightPos = (((imageWidth - 1) * bitsPerPixel) + bitsPerPixel - 1) / 8;
                            // Bytes from the current x to the row's last byte. At depth 8, width
                            // 100 and x 80, that is 99 − 80 + 1 = 20.
                            int restorePos = rightPos - leftPos + 1;
                            this._packBitsPos += restorePos;
                            long diff1 = imageWidth - startXTemp;
                            xPos += diff1;
                            normXPos = 0;
                        }

                        // restore buffer position within the loop end
                        if (normXPos < startX)
                        {
                            int leftPos = (normXPos * bitsPerPixel) / 8;
                            int rightPos = (startX * bitsPerPixel) / 8;

                            // Bytes before startX. At depth 8 with startX 30, 30 bytes are skipped
                            // and xPos moves forward by 30 pixels.
                            int restorePos = rightPos - leftPos;
                            this._packBitsPos += restorePos;
                            xPos += startX;
                        }

                        startXTemp = (int)(xPos % imageWidth);
                        curY = (int)(xPos / imageWidth);
                    }
                }

                // Only for single-channel images: if bytes remain in the block, the stop point and
                // remaining pixel count are saved, so the next region starting there can skip the
                // reread.
                if (this._channelsCount == 1 && this._packBitsPos < blockRead)
                {
                    long blockRead1 = blockRead - this._packBitsPos;
                    long actualInLength = (blockRead1 * 8L - (startXTemp % 8)) / bitsPerPixel;
                    this._scanlineCursor = new ScanlineCursor(startXTemp, curY, actualInLength);
                    this._renderedBlockEnd = blockRead;
                }
            }

            // Lab, CMYK, and RGB with a custom profile are colour-transformed. Other cases keep
            // the rendered ints unchanged.
            if (this.Layout().ColorMode() == ColorModes.Lab || this.Layout().ColorMode() == ColorModes.Cmyk || (this.Layout().ColorMode() == ColorModes.Rgb && this.RgbSource() != null))
            {
                IRasterEncoder packBits32Buffer = this._compression as IRasterEncoder;
                if (packBits32Buffer == null)
                {
                    // The block writer must also be an IRasterEncoder for these modes; otherwise
                    // this exception is thrown.
                    throw new PsdImageException("Trying to use 'Pack32Bpp' pack bits buffer for images than not 32 bpp");
                }

                // For Lab, the encoded bytes are used directly below as 3-byte RGB triples.
                byte[] buffer = packBits32Buffer.EncodeRows(imageData, 0, recLength);
                if (this.Layout().ColorMode() != ColorModes.Lab)
                {
                    PixelDataFormat pdf = this.Layout().ColorMode() == ColorModes.Cmyk ? PixelDataFormat.Cmyk : PixelDataFormat.Rgb24Bpp;
                    // The output holds 3 bytes per pixel. For example, 400 CMYK bytes are 100
                    // pixels, which gives 300 bytes.
                    byte[] untransformedBuffer = new byte[buffer.Length / pdf.ChannelsCount * 3];

                    // The source profile is the custom or default one for the mode, and the
                    // destination is always the default RGB profile.
                    System.IO.Stream cSourceStream = this.GetActiveSource().Stream;
                    System.IO.Stream destSourceStream = this.GetDefaultSource().Stream;
                    StreamContainer sourceStreamContainer = new StreamContainer(cSourceStream);
                    StreamContainer destStreamContainer = new StreamContainer(destSourceStream);

                    try
                    {
                        CachedColorTransform toRgbConverter = new CachedColorTransform();
                        // Initialized twice: first with the geometry and formats, using
                        // region-width strides, then with the two profile containers.
                        toRgbConverter.Initialize(r.Width, r.Height, pdf.ChannelsCount * r.Width, null, pdf, r, null, PixelDataFormat.Rgb24Bpp, PixelDataFormat.Rgb24Bpp.ChannelsCount * r.Width, DitheringMethods.PaletteIgnore, null, null, 0, this._converter);
                        toRgbConverter.Initialize(sourceStreamContainer, destStreamContainer, true, true);

                        toRgbConverter.ReadPixels(r, buffer, 0, untransformedBuffer, 0);
                    }
                    finally
                    {
                        // The finally block returns both containers to the cache even when the
                        // transform throws.
                        StreamCache streamCache = StreamCache.GetInstance();
                        streamCache.ReleaseContainer(sourceStreamContainer);
                        streamCache.ReleaseContainer(destStreamContainer);
                    }

                    buffer = untransformedBuffer;
                }

                for (int i = 0; i < recLength; i++)
                {
                    int pos = i * PixelDataFormat.Rgb24Bpp.ChannelsCount;
                    // Packs each triple into opaque ARGB, so bytes 0x12, 0x34, 0x56 become
                    // 0xFF123456.
                    imageData[i] = unchecked((int)0xff000000) | (buffer[pos++] << 16) | (buffer[pos++] << 8) | buffer[pos];
                }
            }

            IPartialArgb32PixelLoader loader = this._partialLoader;

            bool dispose = false;
            // With IgnoreAlphaChannel set, a BackgroundBlendLoader is bypassed, whether it is the
            // loader itself or wrapped in a PartialLoaderWrapper. In the second case a new wrapper
            // is built.
            if (this._psdLoadOptions != null && this._psdLoadOptions.IgnoreAlphaChannel)
            {
                if (this._partialLoader is BackgroundBlendLoader custom32Loader)
                {
                    loader = custom32Loader.GetInnerLoader();
                }

                if (this._partialLoader is PartialLoaderWrapper customTransformationLoader)
                {
                    var nextLoader = customTransformationLoader.GetLoader();
                    if (nextLoader is BackgroundBlendLoader nextCustom32Loader)
                    {
                        loader = new PartialLoaderWrapper(customTransformationLoader.GetImage(), nextCustom32Loader.GetInnerLoader());
                        dispose = true;
                    }
                }
            }

            loader.Process(r, imageData, r.Location, new Point(rightMostPosition, r.Bottom));
            // Only the wrapper created above is disposed; the stored _partialLoader never is.
            if (dispose && loader is System.IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }

    protected virtual void PrepareScanlines()
    {
    }

    private void SetLoadOptions(LoadOptions loadOptions)
    {
        object[] o = new object[2];
        o[0] = this;
        o[1] = loadOptions;

        // Passes this loader and the options as a two-element argument array to the host's
        // InvokeOperation, together with the resource stream and an empty string.
        EmbeddedResourceHost.GetHostInstance().InvokeOperation(EmbeddedResourceHost.GetResourceStream(), string.Empty, o);
    }

    private partial struct ScanlineCursor
    {
        /// <summary>
        /// Start pixel and pixel count of the unread rest of a block left by the previous region.
        /// </summary>
        private int _startX;
        private int _startY;
        private long _length;

        public ScanlineCursor(int startX, int startY, long length)
        {
            this._startX = startX;
            this._startY = startY;
            this._length = length;
        }
    }
}
