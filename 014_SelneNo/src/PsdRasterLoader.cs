/*
 * Reads channel-planar PSD pixel data from a shared stream container and hands it out either as
 * interleaved raw bytes (LoadRawData) or as ARGB32 ints (ProcessRegion). Subclasses supply
 * DecodeRows, which fills a byte buffer with one channel's decoded rows, and blockWriter packs
 * each channel's bytes into the int pixel array. CMYK, Lab and profiled RGB pixels are re-encoded
 * to bytes, converted to RGB and repacked as opaque ARGB. Each read locks the container and seeks
 * to the data start. ProcessRegion uses the loader stored by LoadPartialArgb32Pixels, so that
 * field must be set first.
 */
using System;
using SelneNo;
using SelneNo.CoreExceptions;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Psd;
using SelneNo.Multithreading;
using SelneNo.Sources;

[Tag]
internal abstract class PsdRasterLoader : StreamPixelReader, Image2, IStreamPosition, IRegionInvalidator, IRasterImageArgb32PixelLoader, IRasterImageRawDataLoader
{
    /// <summary>
    /// Writes one channel's decoded bytes into the int pixel array; for Lab, CMYK and profiled RGB
    /// it must also be an IBlockEncoder or ProcessRegion throws.
    /// </summary>
    private readonly IIntBlockWriter blockWriter;
    /// <summary>
    /// True for 1-bit images whose width is not a multiple of 8. Example: width 10 ends a row after
    /// 1 byte and 2 bits, so ProcessRegion skips one more byte to reach the next row.
    /// </summary>
    private readonly bool isPaddedBitmap;
    /// <summary>
    /// Number of planes decoded: up to 4 for RGB, CMYK and Lab (a 5-channel CMYK file reads 4), and
    /// 1 for every other mode.
    /// </summary>
    private readonly int channelCount;
    private readonly TextFormatSource formatSource;
    /// <summary>
    /// Set under SyncRoot by LoadPartialArgb32Pixels and read at the end of ProcessRegion.
    /// </summary>
    private IPartialArgb32PixelLoader pixelLoader;
    private byte[] buffer;
    private int bufferSize;
    /// <summary>
    /// Read cursor into buffer; DecodeRows resets it, and ProcessRegion advances it by the bytes
    /// each run consumes.
    /// </summary>
    private int bufferPosition;
    /// <summary>
    /// End of valid bytes saved with cachedRegion so that a following call can resume in the same
    /// buffer.
    /// </summary>
    private int cachedBufferEnd;
    private StreamSource cmykIccProfile;
    private StreamSource rgbIccProfile;
    private object converterState;
    private ConversionFlags conversionFlags;
    private readonly RawDataSettings currentRawDataSettings = new RawDataSettings();
    /// <summary>
    /// Position where the last single-channel read stopped with decoded bytes still unread; it is
    /// empty when no resume is possible.
    /// </summary>
    private Rectangle cachedRegion = Rectangle.Empty;

    internal PsdRasterLoader(StreamContainer container, long position, PsdHeader header, IIntBlockWriter blockWriter, StreamSource cmykProfile, StreamSource rgbProfile, LoadOptions loadOptions)
        : base(container, position, header)
    {
        this.blockWriter = blockWriter;
        // Example: 1 bit deep and 12 wide gives 12 % 8 = 4, so rows are padded; at width 16 they
        // are not.
        isPaddedBitmap = header.GetBitDepth() == 1 && header.GetWidth() % 8 != 0;
        cmykIccProfile = cmykProfile;
        rgbIccProfile = rgbProfile;

        ColorModes colorMode = GetFormat().GetColorMode();
        if (colorMode == ColorModes.Rgb || colorMode == ColorModes.Cmyk || colorMode == ColorModes.Lab)
        {
            // Values above 4 are capped, so any extra planes are never decoded.
            channelCount = Math.Min((int)GetFormat().GetChannels(), 4);
        }
        else
        {
            channelCount = 1;
        }

        // Line size counts bytes per row at one byte per channel, e.g. width 100 with 4 channels
        // gives 400.
        currentRawDataSettings.LineSize = GetFormat().GetWidth() * GetFormat().GetPixelDataFormat().ChannelsCount;
        currentRawDataSettings.PixelDataFormat = GetFormat().GetPixelDataFormat();

        // The two option handlers run in this order, and only when options are given.
        if (loadOptions != null)
        {
            ApplyLoadOptions(loadOptions);
            ApplyConversionOptions(loadOptions);
        }

        formatSource = loadOptions as TextFormatSource;
        // Only a TextFormatSource or a plain LoadOptions is accepted; any other LoadOptions
        // subclass throws.
        if (formatSource == null && loadOptions != null && loadOptions.GetType() != typeof(LoadOptions))
        {
            throw new PsdImageException(StringDecoder.DecodeString(312971741));
        }
    }

    public bool IsRawDataAvailable
    {
        get
        {
            if (GetFormat() == null)
                return false;

            // Only CMYK reports raw data; a missing format reports false.
            return GetFormat().GetColorMode() == ColorModes.Cmyk;
        }
    }

    public RawDataSettings RawDataSettings
    {
        get { return currentRawDataSettings; }
    }

    public StreamSource CmykIccProfile
    {
        get { return cmykIccProfile; }
        set { cmykIccProfile = value; }
    }

    public StreamSource RgbIccProfile
    {
        get { return rgbIccProfile; }
        set { rgbIccProfile = value; }
    }

    /// <summary>
    /// Lab and all other modes return false even when a profile is set.
    /// </summary>
    public bool HasEmbeddedIccProfile()
    {
        if (GetFormat().GetColorMode() == ColorModes.Cmyk && CmykIccProfile != null)
            return true;

        if (GetFormat().GetColorMode() == ColorModes.Rgb)
            return RgbIccProfile != null;

        return false;
    }

    public StreamSource ResolveIccProfile()
    {
        StreamSource profile = null;
        // Lab shares the RGB profile path. A missing profile falls back to a bundled resource
        // stream, and modes other than RGB, Lab and CMYK return null.
        switch (GetFormat().GetColorMode())
        {
            case ColorModes.Rgb:
            case ColorModes.Lab:
                profile = RgbIccProfile ?? EmbeddedResources.CreateSecondaryResourceSource();
                break;
            case ColorModes.Cmyk:
                profile = CmykIccProfile ?? EmbeddedResources.CreatePrimaryResourceSource();
                break;
        }

        return profile;
    }

    public StreamSource DefaultRgbProfile()
    {
        return EmbeddedResources.CreateSecondaryResourceSource();
    }

    public void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rawDataLoader)
    {
        PixelDataFormat targetFormat = rawDataSettings.PixelDataFormat;
        // The line size uses the requested format's channel count, while the caller's settings are
        // then switched to the source format.
        currentRawDataSettings.LineSize = GetFormat().GetWidth() * targetFormat.ChannelsCount;
        rawDataSettings.PixelDataFormat = GetFormat().GetPixelDataFormat();

        // The lock and seek make every call decode from the start of the data, whatever other
        // readers did to the stream.
        lock (GetStreamContainer().SyncRoot)
        {
            GetStreamContainer().Seek(GetPosition(), SelneNo.SeekOrigin.Begin);
            Point start = rectangle.Location;
            Point end = new Point(rectangle.Right, rectangle.Bottom);
            byte[][] channels = new byte[channelCount][];

            for (int channel = 0; channel < channelCount; channel++)
            {
                // Each plane holds width * height * bitDepth / 8 bytes, truncated, e.g. 10x2 at 8
                // bits gives 20 and at 1 bit gives 2.
                channels[channel] = new byte[rectangle.Width * rectangle.Height * GetFormat().GetBitDepth() / 8];
                int decodedEnd;
                int decodedPosition;
                DecodeRows(start, end, channel, channels[channel], channels[channel].Length, out decodedPosition, out decodedEnd);
            }

            // Interleaves the planes pixel by pixel: with 3 channels the order becomes c0 c1 c2 of
            // pixel 0, then of pixel 1, and so on.
            byte[] data = new byte[channelCount * channels[0].Length];
            bool isCmyk = GetFormat().GetColorMode() == ColorModes.Cmyk;
            int index = 0;
            for (int pixel = 0; pixel < channels[0].Length; pixel++)
            {
                for (int channel = 0; channel < channelCount; channel++)
                {
                    data[index++] = channels[channel][pixel];
                }
            }

            PixelDataFormat sourceFormat = GetFormat().GetPixelDataFormat();
            // For non-CMYK targets the data is first profile-converted from CMYK to RGB24 when a
            // CMYK profile exists, then converted to the target format.
            if (targetFormat != PixelDataFormat.Cmyk && targetFormat != PixelDataFormat.Cmyka)
            {
                if (CmykIccProfile != null)
                {
                    byte[] rgbData = new byte[3 * GetFormat().GetWidth() * GetFormat().GetHeight()];
                    PsdRasterLoader2.ConvertPixelData(rectangle, data, rgbData, CmykIccProfile, RgbIccProfile, PixelDataFormat.Cmyk, PixelDataFormat.Rgb24Bpp, converterState, conversionFlags, GetFormat(), 0);
                    data = rgbData;
                    sourceFormat = PixelDataFormat.Rgb24Bpp;
                }

                PixelRowConverter3 converter = PixelConverterFactory.Create(
                    GetFormat().GetWidth(),
                    GetFormat().GetHeight(),
                    sourceFormat.ChannelsCount * GetFormat().GetWidth(),
                    (IColorPalette)null,
                    sourceFormat,
                    rectangle,
                    (IColorPalette)null,
                    targetFormat,
                    targetFormat.ChannelsCount * GetFormat().GetWidth(),
                    DitheringMethods.PaletteIgnore,
                    (IIndexedColorConverter)null,
                    (IColorConverter)null,
                    0,
                    null,
                    conversionFlags);
                byte[] converted = new byte[targetFormat.ChannelsCount * GetFormat().GetWidth() * GetFormat().GetHeight()];
                converter.ReadRegion(rectangle, data, 0, converted, 0);
                data = converted;
            }
            else if (isCmyk)
            {
                // When a CMYK target is read from a CMYK source, each byte is inverted, e.g. 0x00
                // becomes 0xFF.
                for (int i = 0; i < data.Length; i++)
                {
                    data[i] = (byte)~data[i];
                }
            }

            rawDataLoader.Process(rectangle, data, start, end);
        }
    }

    public void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader loader)
    {
        // Holding SyncRoot keeps another call from replacing pixelLoader while TileProcessor runs.
        lock (SyncRoot)
        {
            pixelLoader = loader;
            TileProcessor.Process(rectangle, this, null);
        }
    }

    public void ProcessRegion(Rectangle rectangle)
    {
        int pixelCount = rectangle.Width * rectangle.Height;
        int[] pixels = new int[pixelCount];

        // Opaque alpha is prefilled for RGB with fewer than 4 channels, since no plane supplies
        // alpha.
        if (GetFormat().GetColorMode() == ColorModes.Rgb && channelCount < 4)
        {
            for (int i = 0; i < pixelCount; i++)
            {
                pixels[i] = unchecked((int)0xFF000000);
            }
        }

        int imageWidth = GetFormat().GetWidth();
        // The right edge is clamped to the image width, and the clamped value also bounds the end
        // point passed to the loader.
        int right = Math.Min(rectangle.Right, imageWidth);
        int left = rectangle.Left;
        // When the region spans whole rows, decoded runs may cross row ends without clamping.
        bool isFullRow = left == 0 && right == imageWidth;
        int bitDepth = GetFormat().GetBitDepth();
        IInterruptMonitor monitor = InterruptMonitor.ThreadLocalInstance;

        lock (GetStreamContainer().SyncRoot)
        {
            GetStreamContainer().Seek(GetPosition(), SelneNo.SeekOrigin.Begin);

            for (int channel = 0; channel < channelCount; channel++)
            {
                // Interruption is checked per channel and per decoded run, and it throws.
                if (monitor != null && monitor.IsInterrupted)
                {
                    throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
                }

                int x = rectangle.X;
                int y = rectangle.Y;
                Point end = new Point(right, rectangle.Bottom);
                int written = 0;
                int bufferEnd = bufferSize;

                // A region that starts exactly where the previous read stopped reuses the buffered
                // bytes. Otherwise bufferPosition = bufferSize forces a fresh decode.
                if (!cachedRegion.IsEmpty && cachedRegion.X == x && cachedRegion.Y == y)
                {
                    bufferEnd = cachedBufferEnd;
                }
                else
                {
                    bufferPosition = bufferSize;
                }

                // The cache is valid for one following read only.
                cachedRegion = Rectangle.Empty;

                while (written < pixelCount)
                {
                    if (monitor != null && monitor.IsInterrupted)
                    {
                        throw new OperationInterruptedException(StringDecoder.DecodeString(312610945));
                    }

                    if (bufferPosition >= bufferEnd)
                    {
                        DecodeRows(new Point(x, y), end, channel, buffer, bufferSize, out bufferPosition, out bufferEnd);
                    }

                    int startX = x;
                    // bitOffset is the bit position inside the current byte for sub-byte depths,
                    // and count is the whole pixels left in the buffer. Example: depth 1, x = 10
                    // and 3 bytes left give offset 2 and (24 - 2) / 1 = 22 pixels.
                    int bitOffset = startX * bitDepth % 8;
                    int count = ((bufferEnd - bufferPosition) * 8 - bitOffset) / bitDepth;
                    if (isPaddedBitmap || !isFullRow)
                    {
                        count = Math.Min(count, right - startX);
                    }

                    count = Math.Min(count, pixelCount - written);
                    blockWriter.WriteIntBlock(channel, pixels, written, count, buffer, bufferPosition, bitOffset);
                    written += count;
                    // Advances by whole bytes consumed, e.g. offset 2 plus 6 one-bit pixels gives
                    // (2 + 6) / 8 = 1 byte.
                    bufferPosition += (bitOffset + count * bitDepth) / 8;

                    // Steps through linear image order, e.g. width 100, x = 90, count 10, y = 3
                    // gives 400, so x = 0 and y = 4.
                    int linearIndex = x + count + y * imageWidth;
                    x = linearIndex % imageWidth;
                    y = linearIndex / imageWidth;

                    if (isPaddedBitmap && startX + count == imageWidth)
                    {
                        bufferPosition++;
                    }

                    // When the next pixel lies outside the region, the bytes for the rest of the
                    // row and for the columns left of the region are skipped.
                    if (written < pixelCount && !rectangle.Contains(x, y))
                    {
                        int nextX = x;
                        if (x >= right)
                        {
                            int startByte = x * bitDepth / 8;
                            // This covers the byte holding x through the row's last byte. Example:
                            // depth 8, width 100, x = 80 gives (99*8 + 7) / 8 - 80 + 1 = 20 bytes,
                            // and linearIndex moves to the next row's start.
                            int skippedBytes = ((imageWidth - 1) * bitDepth + bitDepth - 1) / 8 - startByte + 1;
                            bufferPosition += skippedBytes;
                            linearIndex += imageWidth - x;
                            nextX = 0;
                        }

                        if (nextX < left)
                        {
                            int startByte = nextX * bitDepth / 8;
                            // Skips the bytes before the region's left edge, e.g. left = 20 at
                            // depth 8 skips 20 bytes.
                            bufferPosition += left * bitDepth / 8 - startByte;
                            linearIndex += left;
                        }

                        x = linearIndex % imageWidth;
                        y = linearIndex / imageWidth;
                    }
                }

                // Only single-channel reads remember where they stopped, so that a region starting
                // at (x, y) can continue from the buffer.
                if (channelCount == 1 && bufferPosition < bufferEnd)
                {
                    int remaining = ((bufferEnd - bufferPosition) * 8 - x % 8) / bitDepth;
                    cachedRegion = new Rectangle(x, y, remaining, 1);
                    cachedBufferEnd = bufferEnd;
                }
            }

            if (GetFormat().GetColorMode() == ColorModes.Lab
                || GetFormat().GetColorMode() == ColorModes.Cmyk
                || GetFormat().GetColorMode() == ColorModes.Rgb && RgbIccProfile != null)
            {
                IBlockEncoder encoder = blockWriter as IBlockEncoder;
                if (encoder == null)
                {
                    throw new PsdImageException(StringDecoder.DecodeString(312971588));
                }

                // The int pixels are re-encoded to bytes so the color converter can read them.
                byte[] bytes = encoder.Encode(pixels, 0, pixelCount);

                // Lab bytes skip profile conversion and are read directly as three bytes per pixel
                // below.
                if (GetFormat().GetColorMode() != ColorModes.Lab)
                {
                    PixelDataFormat sourceFormat = GetFormat().GetColorMode() == ColorModes.Cmyk
                        ? PixelDataFormat.Cmyk
                        : PixelDataFormat.Rgb24Bpp;
                    // Sized for RGB24 output, e.g. 400 CMYK bytes (100 pixels) give 300.
                    byte[] rgbBytes = new byte[bytes.Length / sourceFormat.ChannelsCount * 3];
                    System.IO.Stream sourceProfile = ResolveIccProfile().Stream;
                    System.IO.Stream targetProfile = DefaultRgbProfile().Stream;
                    StreamContainer sourceContainer = new StreamContainer(sourceProfile);
                    StreamContainer targetContainer = new StreamContainer(targetProfile);
                    try
                    {
                        DecoderState5 converter = new DecoderState5();
                        converter.Configure(
                            rectangle.Width,
                            rectangle.Height,
                            sourceFormat.ChannelsCount * rectangle.Width,
                            null,
                            sourceFormat,
                            rectangle,
                            null,
                            PixelDataFormat.Rgb24Bpp,
                            PixelDataFormat.Rgb24Bpp.ChannelsCount * rectangle.Width,
                            DitheringMethods.PaletteIgnore,
                            null,
                            null,
                            0,
                            converterState,
                            conversionFlags);
                        converter.SetColorProfiles(sourceContainer, targetContainer, true, true);
                        converter.ReadRegion(rectangle, bytes, 0, rgbBytes, 0);
                    }
                    finally
                    {
                        ImageStreamCache cache = ImageStreamCache.GetInstance();
                        cache.ReleaseContainer(sourceContainer);
                        cache.ReleaseContainer(targetContainer);
                    }

                    bytes = rgbBytes;
                }

                for (int i = 0; i < pixelCount; i++)
                {
                    int offset = i * PixelDataFormat.Rgb24Bpp.ChannelsCount;
                    // Packs alpha 0xFF with R, G and B, e.g. bytes 10, 20, 30 give 0xFF0A141E.
                    pixels[i] = unchecked((int)0xFF000000) | bytes[offset++] << 16 | bytes[offset++] << 8 | bytes[offset++];
                }
            }

            IPartialArgb32PixelLoader loader = pixelLoader;
            bool ownsLoader = false;
            // For progressive sources, any background-blend loader is bypassed in favor of its
            // inner loader. When an adapter wraps one, a new adapter around the inner loader is
            // built here and owned here.
            if (formatSource != null && formatSource.GetUseProgressive())
            {
                BackgroundBlendLoader blendLoader = pixelLoader as BackgroundBlendLoader;
                if (blendLoader != null)
                {
                    loader = blendLoader.GetInnerLoader();
                }

                PartialArgb32LoaderAdapter adapter = pixelLoader as PartialArgb32LoaderAdapter;
                if (adapter != null)
                {
                    BackgroundBlendLoader innerBlendLoader = adapter.GetLoader() as BackgroundBlendLoader;
                    if (innerBlendLoader != null)
                    {
                        loader = new PartialArgb32LoaderAdapter(adapter.GetRasterImage(), rectangle, innerBlendLoader.GetInnerLoader());
                        ownsLoader = true;
                    }
                }
            }

            loader.Process(rectangle, pixels, rectangle.Location, new Point(right, rectangle.Bottom));

            // Only the adapter created above is disposed, never the caller's loader.
            if (ownsLoader && loader is IDisposable)
            {
                ((IDisposable)loader).Dispose();
            }
        }
    }

    /// <summary>
    /// Fills destination, up to capacity, with the channel's data from start toward end. It reports
    /// the range of valid bytes through position and endPosition.
    /// </summary>
    protected abstract void DecodeRows(Point start, Point end, int channel, byte[] destination, int capacity, out int position, out int endPosition);

    protected virtual void OnLoadingCompleted()
    {
    }

    #region Private Methods
    private void ApplyLoadOptions(LoadOptions loadOptions)
    {
        BridgeInvoker invoker = Resources.GetBridgeInvoker();
        // Both option handlers pass this loader and the options to a member looked up by string
        // key through the bridge invoker.
        invoker.Invoke(Resources.OpenResource(), "75m%\\1,CV-", new object[] { this, loadOptions });
    }

    private void ApplyConversionOptions(LoadOptions loadOptions)
    {
        BridgeInvoker invoker = Resources.GetBridgeInvoker();
        invoker.Invoke(Resources.OpenResource(), "l8LOW1,CV-", new object[] { this, loadOptions });
    }
    #endregion
}
