/*
 * Decodes rectangular regions of a PNG image and hands them to callers as 32-bit or 64-bit ARGB
 * pixels or as raw bytes, in row chunks of capped byte size. Interlaced images are decoded whole
 * into an owner-allocated buffer, then passed out in one piece or chunk by chunk. Non-interlaced
 * images are streamed row by row through a RowStreamReader cached per caller. The constructor must
 * initialise the image data before building the raw data settings, which read it, and releasing
 * the object disposes every cached reader.
 */
using System;
using System.Collections.Generic;
using SelneNo;

internal sealed class PngPartialLoader : ReadOnlyOwnedBase
{
    /// <summary>
    /// One row reader per consumer object, created on demand and guarded by a lock on this
    /// dictionary.
    /// </summary>
    private readonly Dictionary<object, RowStreamReader> loaderContexts = new Dictionary<object, RowStreamReader>();
    private readonly RawDataSettings rawDataSettings;
    private readonly LoadOptions loadOptions;
    private readonly List<StreamSegmentReader> segments;
    private PngImageData imageData;

    public PngPartialLoader(PngImageData sections, List<StreamSegmentReader> extensions, LoadOptions loadOptions)
    {
        this.InitializeImageData(sections);
        this.segments = extensions;
        this.loadOptions = loadOptions;
        this.rawDataSettings = this.CreateRawDataSettings();
    }

    public PngImageData GetHeader()
    {
        // Returns a clone rather than the stored header object.
        return (PngImageData)this.imageData.Clone();
    }

    public override RawDataSettings RawDataSettings
    {
        get => this.rawDataSettings;
    }

    public override void LoadPartialArgb32Pixels(Rectangle rectangle, IPartialArgb32PixelLoader pixels)
    {
        this.LoadPixels(rectangle, pixels);
    }

    public override void LoadRawData(Rectangle rectangle, RawDataSettings rawDataSettings, IPartialRawDataLoader rowsLoader)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", this, rectangle, rawDataSettings, rowsLoader);
    }

    protected override void ReleaseManagedResources()
    {
        // Null entries are skipped, and the readers are disposed before the base class releases
        // its own resources.
        foreach (var pixelLoaderContext in this.loaderContexts)
        {
            pixelLoaderContext.Value?.Dispose();
        }

        base.ReleaseManagedResources();
    }

    private void InitializeImageData(PngImageData sections)
    {
        ScriptResourceLoader.GetSharedEngine().nzs(ScriptResourceLoader.GetResourceStream(), "", this, sections);
    }

    /// <summary>
    /// Derives the native raw format from the PNG color type and bit depth, with the line size
    /// computed from the full image width. Indexed color always maps to 8 bits per pixel whatever
    /// the bit depth, and an unknown color type throws PngImageException.
    /// </summary>
    private RawDataSettings CreateRawDataSettings()
    {
        var vs = new RawDataSettings
        {
            ColorPalette = this.imageData.GetPalette(),
            CustomColorConverter = null,
            FallbackIndex = 0,
            IndexedColorConverter = null,
            LineSize = this.imageData.CalculateRowSize((int)this.imageData.GetWidth())
        };

        switch (this.imageData.GetColorType())
        {
            case SelneNo.FileFormats.Png.PngColorType.Grayscale:
                vs.PixelDataFormat = PixelDataFormat.GetGrayscale(this.imageData.GetBitDepth());
                break;

            case SelneNo.FileFormats.Png.PngColorType.Truecolor:
                vs.PixelDataFormat = PixelDataFormat.GetRgb((int)this.imageData.GetBitDepth());
                break;

            case SelneNo.FileFormats.Png.PngColorType.IndexedColor:
                vs.PixelDataFormat = PixelDataFormat.RgbIndexed8Bpp;
                break;
            case SelneNo.FileFormats.Png.PngColorType.GrayscaleWithAlpha:
                vs.PixelDataFormat = PixelDataFormat.GetGrayscaleAlpha((int)this.imageData.GetBitDepth());
                break;

            case SelneNo.FileFormats.Png.PngColorType.TruecolorWithAlpha:
                vs.PixelDataFormat = PixelDataFormat.GetRgba((int)this.imageData.GetBitDepth());
                break;
            default:
                throw new SelneNo.CoreExceptions.ImageFormats.PngImageException(StringTable.GetString(1522717638), new ArgumentOutOfRangeException(StringTable.GetString(1522717638)));
        }

        return vs;
    }

    // ReSharper disable once InconsistentNaming
    private static int GetChunkSize(Rectangle rectangle, int bytesPerPixel, long IOByteLimit)
    {
        // Returns a chunk length in pixels, not bytes. A 1000 by 500 region at 4 bytes per pixel
        // has a stride of 4000 and an area of 2,000,000 bytes, which stays whole and gives 500,000
        // pixels.
        long stride = rectangle.Width * bytesPerPixel;
        var area = stride * rectangle.Height;

        return LimitChunkSize(area, stride, IOByteLimit) / bytesPerPixel;
    }

    // ReSharper disable once InconsistentNaming
    private static int GetRawChunkSize(Rectangle rectangle, long bitsPerPixel, long IOByteLimit)
    {
        // Rounds each row up to whole bytes, so a width of 10 at 1 bit per pixel gives (10 + 7) /
        // 8 = 2 bytes per row. The result is in bytes.
        var stride = (rectangle.Width * bitsPerPixel + 7) / 8;
        var area = stride * rectangle.Height;

        return LimitChunkSize(area, stride, IOByteLimit);
    }

    /// <summary>
    /// Returns the whole area when it is below three quarters of int.MaxValue and either no limit
    /// is set or it is below 32 MiB; only the sign of maxChunkSize is consulted. Otherwise it takes
    /// the smallest of three row counts: all rows, enough rows for about 16 MiB (at least one), and
    /// half the rows rounded up. For example, 1000 rows of 40,000 bytes with a limit set give
    /// min(1000, 420, 500) = 420 rows, or 16,800,000 bytes.
    /// </summary>
    private static int LimitChunkSize(long area, long lineSize, long maxChunkSize)
    {
        const double MaxSize = int.MaxValue * 0.75;
        const double MaxChunk = 16 * 1024 * 1024;
        if (area < MaxSize && (maxChunkSize <= 0 || area < 32 * 1024 * 1024))
        {
            return (int)area;
        }

        var height = area / lineSize;

        return (int)((int)Math.Min((int)Math.Min(height, Math.Max(1, Math.Ceiling(MaxChunk / lineSize))), Math.Ceiling(height / 2d)) * lineSize);
    }

    private void LoadPixels(Rectangle rectangle, IPartialArgb32PixelLoader pixels)
    {
        // A progressive value of 0 selects row streaming and 1 selects whole-region decoding; any
        // other value loads nothing.
        switch (this.imageData.GetProgressive())
        {
            case 0: this.LoadNonInterlaced(rectangle, pixels); break;

            case 1: this.LoadInterlaced(rectangle, pixels); break;
        }
    }

    private void LoadPixels(Rectangle rectangle, RawDataSettings requestedSettings, IPartialRawDataLoader rowsLoader)
    {
        switch (this.imageData.GetProgressive())
        {
            case 0: this.LoadNonInterlaced(rectangle, rowsLoader, requestedSettings); break;

            case 1: this.LoadInterlaced(rectangle, rowsLoader, requestedSettings); break;
        }
    }

    /// <summary>
    /// Decodes the whole region into one buffer of width times height elements, holding longs when
    /// the consumer accepts 64-bit pixels and ints otherwise.
    /// </summary>
    private void LoadInterlaced(Rectangle rectangle, IPartialArgb32PixelLoader pixels)
    {
        var chunkHeight = rectangle.Width * rectangle.Height;
        IPartialArgb64PixelLoader pixels64;
        RawDataBuffer buffer;
        if (PixelLoaderExtensions.TryGetArgb64Loader(pixels, out pixels64))
        {
            buffer = this.GetOwner().byaq(chunkHeight, true, 0L, PixelOrder.FlatArray);
        }
        else
        {
            buffer = this.GetOwner().byap(chunkHeight, true, 0, PixelOrder.FlatArray);
        }

        const int bytesPerPixelMax = 8;
        // The chunk size follows the element width: 8 bytes per 64-bit pixel and 4 per 32-bit
        // pixel.
        var chunkSize = GetChunkSize(rectangle, pixels64 == null ? 4 : bytesPerPixelMax, this.GetOwner().bybv());

        using (buffer)
        {
            PixelRowDecoder.DecodeRegion(this.segments, this.imageData, buffer, rectangle);

            if (pixels64 != null)
            {
                var bytes = (RasterBuffer2<long>)buffer;
                // A buffer backed by a single array is handed over in one call. Otherwise rows are
                // copied out in chunks of chunkSize / width rows.
                if (bytes.GetArray() != null)
                {
                    pixels64.Process64(rectangle, bytes.GetArray(), rectangle.Location, rectangle.Size);
                    return;
                }

                var data = new long[chunkSize];
                foreach (var intersect in rectangle.Split(rectangle.Width, chunkSize / rectangle.Width))
                {
                    var size = intersect.Width * intersect.Height;
                    // Rows lie back to back, so the row index within the region times the width
                    // gives the element offset. The last chunk can be shorter, and size limits the
                    // copy to its pixels.
                    buffer.CreateReader().Invoke((intersect.Y - rectangle.Y) * intersect.Width, data, 0, size);
                    pixels64.Process64(intersect, data, intersect.Location, intersect.Size);
                }
            }
            else
            {
                var bytes = (RasterBuffer2<int>)buffer;
                if (bytes.GetArray() != null)
                {
                    pixels.Process(rectangle, bytes.GetArray(), rectangle.Location, rectangle.Size);
                    return;
                }

                var data = new int[chunkSize];
                foreach (var intersect in rectangle.Split(rectangle.Width, chunkSize / rectangle.Width))
                {
                    var size = intersect.Width * intersect.Height;
                    buffer.CreateReader().Invoke((intersect.Y - rectangle.Y) * intersect.Width, data, 0, size);
                    pixels.Process(intersect, data, intersect.Location, intersect.Size);
                }
            }
        }
    }

    private void LoadNonInterlaced(Rectangle rectangle, IPartialArgb32PixelLoader pixels)
    {
        // The reader comes from the per-consumer cache, so successive regions requested by one
        // consumer reuse the same reader.
        var loaderContext = this.GetLoaderContext(pixels);
        const int bytesPerPixelMax = 8;
        IPartialArgb64PixelLoader pixels64;
        var bytesPerPixel = PixelLoaderExtensions.TryGetArgb64Loader(pixels, out pixels64) ? bytesPerPixelMax : 4;
        var chunkSize = GetChunkSize(rectangle, bytesPerPixel, this.GetOwner().bybv());

        Array data;
        // One array is reused for every chunk, typed to match the consumer that receives it.
        data = bytesPerPixel == bytesPerPixelMax ? (Array)new long[chunkSize] : new int[chunkSize];
        foreach (var intersect in rectangle.Split(rectangle.Width, chunkSize / rectangle.Width))
        {
            PixelRowDecoder.RenderRows(loaderContext, data, intersect);
            if (pixels64 != null)
            {
                pixels64.Process64(intersect, (long[])data, intersect.Location, intersect.Size);
            }
            else
            {
                pixels.Process(intersect, (int[])data, intersect.Location, intersect.Size);
            }
        }
    }

    private void LoadNonInterlaced(Rectangle rectangle, IPartialRawDataLoader rowsLoader, RawDataSettings requestedSettings)
    {
        var loaderContext = this.GetLoaderContext(rowsLoader);
        var requestedPixelFormat = requestedSettings.PixelDataFormat;
        // Bits per pixel come from the requested format when one is given, otherwise from the
        // image.
        var bpp = (requestedPixelFormat?.BitsPerPixel ?? this.imageData.GetBitsPerPixel());

        // ReSharper disable once InconsistentNaming
        var chunkSize = GetRawChunkSize(rectangle, bpp, this.GetOwner().bybv());

        var chunk = new byte[chunkSize];

        var bitsPerPixelLoader = (PixelConverter2)null;
        var data = new LineSizeCalculator(chunk);
        var actualPixelFormat = this.RawDataSettings.PixelDataFormat;
        // A converter is created only when the requested format differs from the native one in
        // pixel format, bits per pixel or channel count. Otherwise decoded rows are copied into
        // the chunk unchanged.
        if (requestedSettings != null
            && (actualPixelFormat.PixelFormat != requestedPixelFormat.PixelFormat
                || actualPixelFormat.BitsPerPixel != requestedPixelFormat.BitsPerPixel
                || actualPixelFormat.ChannelsCount != requestedPixelFormat.ChannelsCount))
        {
            bitsPerPixelLoader = PixelConverterRegistry.CreateConverter((int)this.imageData.GetWidth(), 1,
                new RawDataSettings
                {
                    PixelDataFormat = this.imageData.GetPixelDataFormat(),
                    ColorPalette = this.imageData.GetPalette()
                }, rectangle, requestedSettings, this.loadOptions);
        }

        // Rows per chunk is the byte chunk size divided by the byte length of one requested row.
        var rowSize = LineSizeCalculator.BitsToBytes(rectangle.Width * bpp);
        var height = chunkSize / rowSize;

        foreach (var intersect in rectangle.Split(rectangle.Width, height))
        {
            // The converter writes into the chunk sequentially, so the offset restarts for each
            // chunk and grows by the bytes each row produced.
            var offset = 0;
            foreach (var intersection in loaderContext.GetRows(intersect, false))
            {
                if (bitsPerPixelLoader == null)
                {
                    data.OcPeq0AbuRTbU2QYn4EoWYwH34srP(intersection.GetData());
                    ArrayHelper2.CopyRegionToStream(data, intersection.GetBounds(), chunk, intersect, this.imageData.GetBitsPerPixel());
                }
                else
                {
                    var loadedBytes = bitsPerPixelLoader.Convert(intersection.GetBounds(), intersection.GetData(), 0, chunk, offset);
                    offset += loadedBytes;
                }
            }

            rowsLoader.Process(intersect, chunk, intersect.Location, intersect.Size);
        }
    }

    private void LoadInterlaced(Rectangle rectangle, IPartialRawDataLoader rowsLoader, RawDataSettings requestedSettings)
    {
        // Sizes one byte buffer for the whole region at the requested or native bits per pixel and
        // decodes every pass into it. It then hands the buffer over in one piece or in chunks of
        // whole rows.
        var bitsPlerPixel = (requestedSettings?.PixelDataFormat.BitsPerPixel ?? this.imageData.GetBitsPerPixel());
        var rowSize = LineSizeCalculator.BitsToBytes(bitsPlerPixel * rectangle.Width);
        var chunkHeight = rowSize * rectangle.Height;
        using (var buffer = this.GetOwner().byaj(chunkHeight, true, 0, PixelOrder.FlatArray))
        {
            // ReSharper disable once InconsistentNaming
            var chunkSize = GetRawChunkSize(rectangle, bitsPlerPixel, this.GetOwner().bybv());

            InterlacedPixelReader.ReadInterlacedPasses(this.segments, this.imageData, buffer, rectangle, requestedSettings, this.loadOptions);

            if (buffer.GetArray() != null)
            {
                rowsLoader.Process(rectangle, buffer.GetArray(), rectangle.Location, rectangle.Size);
                return;
            }

            var data = new byte[chunkSize];
            foreach (var intersect in rectangle.Split(rectangle.Width, chunkSize / rowSize))
            {
                var size = rowSize * intersect.Height;
                // The row's byte length times the row index within the region gives the source
                // offset in the flat buffer.
                buffer.CreateReader().Invoke((intersect.Y - rectangle.Y) * rowSize, data, 0, size);
                rowsLoader.Process(intersect, data, intersect.Location, intersect.Size);
            }
        }
    }

    /// <summary>
    /// Creates a reader on first use for each key and reuses it afterwards. Tolerance is reapplied
    /// on every call and is on only when DataRecoveryMode is above None; null load options leave it
    /// off.
    /// </summary>
    private RowStreamReader GetLoaderContext(object loaderKey)
    {
        lock (this.loaderContexts)
        {
            if (!this.loaderContexts.TryGetValue(loaderKey, out var loaderContext))
            {
                loaderContext = new RowStreamReader(this.imageData, this.segments);
                this.loaderContexts[loaderKey] = loaderContext;
            }

            loaderContext.SetTolerant((this.loadOptions?.DataRecoveryMode ?? SelneNo.DataRecoveryMode.None) > SelneNo.DataRecoveryMode.None);
            return loaderContext;
        }
    }
}
