/*
 * Turns image channel data described by a PsdHeader, read from a shared stream, into pixels for a
 * region. A derived class supplies DecodeRow, which decodes one channel between two points into a
 * buffer and reports a read position and a limit. SetBounds uses it to fill packed 32-bit pixels,
 * with alpha in the top byte, for an area, and skips source bytes outside that area. It then
 * converts Lab, CMYK or secondary-sourced RGB data and passes the result to the filler stored by
 * Draw. Render decodes each channel as a plane over the area and converts the planes to the
 * requested export settings.
 */
using System;
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Psd;
using ZenviNor.Sources;

[StringValue]
internal abstract class PsdRasterSource : StreamedRaster, IStreamedImage, IPositionable2, IBoundsAware, IBoundsHandler, IRegionRenderer {
    private readonly IPixelWriter pixelWriter;
    private readonly bool hasPaddedRows;
    /// <summary>
    /// At most 4 for RGB, CMYK and Lab, and 1 for every other color mode.
    /// </summary>
    private readonly int channelCount;

    private readonly RenderOptions6 regionOptions = new RenderOptions6();
    private readonly FlagSet flagSet;
    private ZenviNor.Sources.StreamSource primarySource;
    private ZenviNor.Sources.StreamSource secondarySource;
    private IRegionFiller regionFiller;
    private byte[] rowBuffer;
    private int bufferStart;
    private int bufferPosition;
    private int cachedRunEnd;
    /// <summary>
    /// One-row span of pixels whose bytes are still decoded in rowBuffer after a single-channel
    /// SetBounds; empty when nothing is cached.
    /// </summary>
    private Rectangle cachedRun = Rectangle.Empty;
    private object appearanceTag;

    internal PsdRasterSource(
        StreamContainer container, 
        long position, 
        PsdHeader header, 
        IPixelWriter writer, 
        StreamSource primary, 
        StreamSource secondary,
        EntityAppearance appearance)
        : base(container, position, header)
    {
        pixelWriter = writer;
        // With 1-bit channels and a width that is not a multiple of 8, each row ends in a partly
        // used byte, e.g. width 13 leaves 3 spare bits. SetBounds stops copies at row ends and
        // skips that byte.
        hasPaddedRows = header.GetBitsPerChannel() == 1 && header.GetWidth() % 8 != 0;
        primarySource = primary;
        secondarySource = secondary;
        var mode = GetPixelFormat().GetColorMode();
        if (mode == ColorModes.Rgb || mode == ColorModes.Cmyk || mode == ColorModes.Lab)
        {
            channelCount = Math.Min(GetPixelFormat().GetChannelCount(), 4);
        }
        else
        {
            channelCount = 1;
        }

        // Row stride: image width times the component count of the pixel format's image data.
        regionOptions.SetChannelCount(GetPixelFormat().GetWidth() * GetPixelFormat().ToImageData().GetComponentCount());
        regionOptions.SetExportSettings(GetPixelFormat().ToImageData());
        if (appearance != null) {
            StoreAppearanceTag(appearance);
        }
        flagSet = appearance as FlagSet;
        // Null is accepted, but any appearance that is neither a FlagSet nor exactly an
        // EntityAppearance throws, including any other EntityAppearance subclass.
        if (flagSet == null && appearance != null && appearance.GetType() != typeof(EntityAppearance))
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923674630));
        }
    }

    /// <summary>
    /// Callers treat position as the first unread byte written at offset and limit as the end of
    /// the valid bytes.
    /// </summary>
    protected abstract void DecodeRow(
        Point start, 
        Point end, 
        int channel, 
        byte[] buffer,
        int offset,
        out int position,
        out int limit);

    public bool GetIsEmpty()
    {
        if (GetPixelFormat() == null) {
            return false;
        }
        return GetPixelFormat().GetColorMode() == ColorModes.Cmyk;
    }

    public RenderOptions6 GetRegion() {
        return regionOptions;
    }

    public StreamSource GetPrimarySource()
    {
        return primarySource;
    }

    public void SetPrimarySource(StreamSource source)
    {
        primarySource = source;
    }

    public StreamSource GetSecondarySource()
    {
        return secondarySource;
    }

    public void SetSecondarySource(StreamSource source)
    {
        secondarySource = source;
    }

    /// <summary>
    /// True when the source that ResolveSource prefers is set: primary for CMYK, secondary for RGB;
    /// Lab and other modes give false.
    /// </summary>
    public bool HasAlternateSource() {
        return GetPixelFormat().GetColorMode() == ColorModes.Cmyk && GetPrimarySource() != null
            || GetPixelFormat().GetColorMode() == ColorModes.Rgb && GetSecondarySource() != null;
    }
        
    /// <summary>
    /// Lab and RGB take the secondary source and CMYK takes the primary, each falling back to an
    /// embedded source from EmbeddedSourceFactory; other modes return null.
    /// </summary>
    public StreamSource ResolveSource() {
        StreamSource result = null;
        switch (GetPixelFormat().GetColorMode())
        {
            case ColorModes.Lab:
                result = GetSecondarySource() ?? EmbeddedSourceFactory.CreateSecondEmbeddedSource();
                break;
            case ColorModes.Cmyk:
                result = GetPrimarySource() ?? EmbeddedSourceFactory.CreateFirstEmbeddedSource();
                break;
            case ColorModes.Rgb:
                result = GetSecondarySource() ?? EmbeddedSourceFactory.CreateSecondEmbeddedSource();
                break;
        }

        return result;
    }

    public StreamSource GetFallbackSource() {
        return EmbeddedSourceFactory.CreateSecondEmbeddedSource();
    }

    /// <summary>
    /// Converts to the export settings that options holds on entry, and leaves options holding the
    /// pixel format's own settings.
    /// </summary>
    public void Render(Rectangle area, RenderOptions6 options, IRenderOptions2 target) {
        var exportSettings = options.GetExportSettings();
        regionOptions.SetChannelCount(GetPixelFormat().GetWidth() * exportSettings.GetComponentCount());
        options.SetExportSettings(GetPixelFormat().ToImageData());

        lock (GetStream().SyncRoot) {
            GetStream().Seek(GetPosition(), SeekOrigin.Begin);

            var start = area.Location;
            var end = new Point(area.Right, area.Bottom);

            var channels = new byte[channelCount][];
            for (var j = 0; j < channelCount; j++) {
                // Each plane holds Width × Height × bits per channel / 8 bytes, e.g. 100 bytes for
                // 10 × 10 at 8 bits.
                channels[j] = new byte[area.Width * area.Height * GetPixelFormat().GetBitsPerChannel() / 8];
                
                DecodeRow(start, end, j, channels[j], bufferStart, out bufferPosition, out _);
            }

            var result = new byte[channelCount * channels[0].Length];
            var flag = GetPixelFormat().GetColorMode() == ColorModes.Cmyk;
            // Interleaves the planes so that pixel n's channels sit together: plane 0 byte n, then
            // plane 1 byte n, and so on.
            for (int n = 0, u = 0; n < channels[0].Length; n++) {
                for (int p = 0; p < channelCount; p++) {
                    result[u++] = channels[p][n];
                }
            }

            var source = GetPixelFormat().ToImageData();
            // Only targets other than the two CMYK values are converted. With a primary source,
            // the interleaved data is first composed into a BGR triple buffer, which then becomes
            // the converter's input.
            if (exportSettings != ColorValue.GetCmykDefault() && exportSettings != ColorValue.GetCmykAlternate())
            {
                if (GetPrimarySource() != null) {
                    var rgbChanData = new byte[3 * GetPixelFormat().GetWidth() * GetPixelFormat().GetHeight()];
                    PsdRasterizer.ComposeCmykImage(
                        area, result, rgbChanData, GetPrimarySource(), 
                        GetSecondarySource(), ColorValue.GetCmykDefault(), ColorValue.GetBgrTriple(),
                        appearanceTag, GetPixelFormat(), 0);
                    result = rgbChanData;
                    source = ColorValue.GetBgrTriple();
                }

                var converter = ConverterRegistry.CreateConverter(
                    GetPixelFormat().GetWidth(),
                    GetPixelFormat().GetHeight(),
                    source.GetComponentCount() * GetPixelFormat().GetWidth(), null, source,
                    area, null, exportSettings,
                    exportSettings.GetComponentCount() * GetPixelFormat().GetWidth(),
                    default(ColorConverter3), null, null, 0, null);
                var rgbData = new byte[exportSettings.GetComponentCount() * GetPixelFormat().GetWidth() * GetPixelFormat().GetHeight()];

                converter.WriteRegion(area, result, 0, rgbData, 0);
                result = rgbData;
            }
            else if (flag)
            {
                // CMYK data that stays CMYK is inverted byte by byte, e.g. 0x20 becomes 0xDF.
                for (int l = 0; l < result.Length; l++) {
                    result[l] = (byte)~result[l];
                }
            }

            target.FillRegion(area, result, start, end);
        }
    }

    /// <summary>
    /// Stores the filler that SetBounds uses for its final FillRegion and writes the tiles while
    /// holding SyncRoot, so another Draw cannot swap the filler during the run.
    /// </summary>
    public void Draw(ZenviNor.Rectangle rectangle, IRegionFiller colorMapDelegate) {
        var syncRootLocal = SyncRoot;
        lock (syncRootLocal) {
            regionFiller = colorMapDelegate;
            TileWriter2.WriteTiles(rectangle, this, null);
        }
    }

    /// <summary>
    /// Fills pixels one channel at a time. Each pass calls DecodeRow when the valid bytes run out,
    /// copies as many pixels as those bytes and the current row allow, and skips the source bytes
    /// of columns outside the area before the next row.
    /// </summary>
    public void SetBounds(Rectangle area) {
        //initialize temp pixels array
        var pixelCount = (area.Width * area.Height);

        var pixels = new int[pixelCount];
        // Opaque alpha is preset here because fewer than four channels are decoded.
        if (GetPixelFormat().GetColorMode() == ColorModes.Rgb && channelCount < 4) {
            for (var h = 0; h < pixelCount; h++) {
                pixels[h] = unchecked((int)0xFF000000);
            }
        }

        //store the img width
        var imgWidth = GetPixelFormat().GetWidth();
        var endCol = Math.Min(area.Right, imgWidth);

        var startCol = area.Left;
        // True only when the area spans whole rows; a copy may then run across row ends unless
        // rows are padded.
        var isLocationOk = startCol == 0 && endCol == imgWidth;
        var pixelStepInBits = GetPixelFormat().GetBitsPerChannel();

        //rows decompression
        var syncSourceObj = GetStream().SyncRoot;
        // Checked before each channel and each copy; if the operation is interrupted,
        // OperationInterruptedException is thrown.
        var resultTask = AmbientContextHolder.GetCurrent();
        lock (syncSourceObj) {
            GetStream().Seek(GetPosition(), SeekOrigin.Begin);

            for (var j = 0; j < channelCount; j++) {
                if (resultTask != null && resultTask.GetIsInterrupted())
                    throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                
                var imageIdx = area.X;
                var boundaryLineNumber = area.Y;
                var pointTo = new Point(endCol, area.Bottom);

                var idxToStoreSourceData = 0;
                var imagePos = bufferStart;
                // When the previous single-channel call left decoded bytes covering this start,
                // they are reused up to cachedRunEnd. Otherwise bufferPosition is reset to
                // bufferStart, which equals imagePos, so the first check calls DecodeRow.
                if (!cachedRun.IsEmpty && cachedRun.Contains(imageIdx, boundaryLineNumber)) {
                    imagePos = cachedRunEnd;
                }
                else {
                    bufferPosition = bufferStart;
                }

                cachedRun = Rectangle.Empty;

                while (idxToStoreSourceData < pixelCount) {
                    if (resultTask != null && resultTask.GetIsInterrupted()) {
                        throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                    }

                    if (bufferPosition >= imagePos) {
                        DecodeRow(
                            new Point(imageIdx, boundaryLineNumber), pointTo,
                            j, rowBuffer, bufferStart, out bufferPosition, out imagePos);
                    }

                    var pixelCol = imageIdx;
                    var bitShift = (pixelCol * pixelStepInBits) % 8;
                    // bitShift is pixelCol's bit offset inside its byte. The count is what fits in
                    // the remaining valid bytes after it; e.g. column 13 at 1 bit gives shift 5,
                    // and 4 bytes left then hold 27 pixels.
                    var numPixelsToStore = ((imagePos - bufferPosition) * 8 - bitShift) / pixelStepInBits;

                    if (hasPaddedRows || !isLocationOk) {
                        // Stops at the area's right edge or at a padded row end, so one copy never
                        // spans two rows.
                        numPixelsToStore = Math.Min(numPixelsToStore, endCol - pixelCol);
                    }

                    numPixelsToStore = Math.Min(numPixelsToStore, pixelCount - idxToStoreSourceData);

                    pixelWriter.CopyPixels(
                        j, pixels, idxToStoreSourceData,
                        numPixelsToStore, rowBuffer, bufferPosition, bitShift);

                    idxToStoreSourceData += numPixelsToStore;
                    // Advances by whole bytes only: shift 5 plus 27 one-bit pixels is 4 bytes, and
                    // a partly read byte stays for the next copy.
                    bufferPosition += (bitShift + numPixelsToStore * pixelStepInBits) / 8;

                    var idx = imageIdx + numPixelsToStore + boundaryLineNumber * imgWidth;
                    imageIdx = idx % imgWidth;
                    boundaryLineNumber = idx / imgWidth;

                    if (hasPaddedRows)
                    {
                        // Skips the padded row's last byte, whose spare bits the floored advance
                        // above leaves unread.
                        if (pixelCol + numPixelsToStore == imgWidth) {
                            bufferPosition++;
                        }
                    }

                    // Once the next coordinate falls outside the area, source bytes are skipped up
                    // to the area's left edge on the next row.
                    if (idxToStoreSourceData >= pixelCount || area.Contains(imageIdx, boundaryLineNumber)) continue;

                    var areaSource = imageIdx;
                    // E.g. width 100 at 8 bits with area columns 20 to 49: reaching column 50
                    // skips 50 bytes to the row end, then 20 more on the next row, and copying
                    // resumes at column 20.
                    if (imageIdx >= endCol) {
                        var colOnSource = imageIdx * pixelStepInBits / 8;
                        var size = ((imgWidth - 1) * pixelStepInBits + pixelStepInBits - 1) / 8 - colOnSource + 1;
                        bufferPosition += size;

                        var pixelsToEndOfScanline = imgWidth - imageIdx;
                        idx += pixelsToEndOfScanline;
                        areaSource = 0;
                    }

                    if (areaSource < startCol)
                    {
                        var startColumnCurrentArea = areaSource * pixelStepInBits / 8;
                        var sizeToScanline = startCol * pixelStepInBits / 8 - startColumnCurrentArea;
                        bufferPosition += sizeToScanline;
                        idx += startCol;
                    }

                    imageIdx = idx % imgWidth;
                    boundaryLineNumber = idx / imgWidth;
                }

                // Only single-channel passes cache leftovers, as a one-row rectangle of as many
                // pixels as the unread bytes hold.
                if (channelCount != 1 || bufferPosition >= imagePos) continue;
                var numPixelsToEnd = (imagePos - bufferPosition) * 8 - imageIdx % 8;
                var pixelsToLine = numPixelsToEnd / pixelStepInBits;
                cachedRun = new Rectangle(imageIdx, boundaryLineNumber, pixelsToLine, 1);

                cachedRunEnd = imagePos;
            }

            // These modes are encoded to bytes, converted to a BGR triple unless the mode is Lab,
            // and repacked. Other data keeps the values CopyPixels wrote.
            if (GetPixelFormat().GetColorMode() == ColorModes.Lab || GetPixelFormat().GetColorMode() == ColorModes.Cmyk ||
                GetPixelFormat().GetColorMode() == ColorModes.Rgb && GetSecondarySource() != null) {
                var result = pixelWriter as IBlockEncoder;
                if (result == null) {
                    throw new PsdImageException(ResourceStrings2.GetString(-923674756));
                }
                var bytes = result.Encode(pixels, 0, pixelCount);

                if (GetPixelFormat().GetColorMode() != ColorModes.Lab) {
                    //convert RGB24 or CMYK to RGB24
                    var convertSource = GetPixelFormat().GetColorMode() == ColorModes.Cmyk ? ColorValue.GetCmykDefault() : ColorValue.GetBgrTriple();

                    //convert to RGB24
                    var target = new byte[bytes.Length / convertSource.GetComponentCount() * 3];
                    // The streams from ResolveSource and GetFallbackSource are wrapped in
                    // StreamContainers that the finally returns to ImageCache, even when the
                    // transform throws.
                    System.IO.Stream rgbFileSource = ResolveSource().Stream;
                    System.IO.Stream alphaFileSource = GetFallbackSource().Stream;
                    var rgbChanStream = new StreamContainer(rgbFileSource);
                    var alphaChanStream = new StreamContainer(alphaFileSource);
                    try {
                        var transform = new ColorTransformBase2();

                        transform.Configure(
                            area.Width,
                            area.Height,
                            convertSource.GetComponentCount() * area.Width,
                            null, convertSource,
                            area, null, ColorValue.GetBgrTriple(),
                            ColorValue.GetBgrTriple().GetComponentCount() * area.Width,
                            default(ColorConverter3), null, null, 0, appearanceTag);

                        transform.Initialize(rgbChanStream, alphaChanStream, true, true);
                        transform.WriteRegion(area, bytes, 0, target, 0);
                    }
                    finally {
                        var cache = ImageCache.GetInstance();
                        cache.ReleaseContainer(rgbChanStream);
                        cache.ReleaseContainer(alphaChanStream);
                    }

                    bytes = target;
                }

                //store the bytes to the colors array depends on the device
                //color model
                for (var l = 0; l < pixelCount; l++) {
                    // Packs each pixel's three converted bytes under opaque alpha from high to
                    // low, e.g. 10, 20, 30 gives 0xFF0A141E.
                    var z = l * ColorValue.GetBgrTriple().GetComponentCount();
                    pixels[l] = unchecked((int)0xFF000000) |
                        bytes[z++] << 16 |
                        bytes[z++] << 8 |
                        bytes[z++];
                }
            }

            //get color map to make current image with the new pixel data
            var colorMap = regionFiller;
            var canBeDisposed = false;
            // When the FlagSet is selected, an AlphaBlendingFilter is stripped from the filler,
            // either directly or from inside a CachedPixelLoader. The second case needs a new
            // loader, which is disposed after FillRegion.
            if (flagSet != null && flagSet.GetSelected()) {
                switch (regionFiller)
                {
                    case AlphaBlendingFilter blend:
                        colorMap = blend.GetInner();
                        break;
                    case CachedPixelLoader pair:
                        switch (pair.GetInner())
                        {
                            case AlphaBlendingFilter blend:
                                colorMap = new CachedPixelLoader(pair.GetSource(), blend.GetInner());
                                canBeDisposed = true;
                                break;
                        }

                        break;
                }
            }

            colorMap.FillRegion(area, pixels, area.Location, new Point(endCol, area.Bottom));
            if (canBeDisposed && colorMap is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }

    protected virtual void Cleanup() {
    }

    private void StoreAppearanceTag(EntityAppearance appearance) {
        appearanceTag = appearance.GetTag();
    }
}
