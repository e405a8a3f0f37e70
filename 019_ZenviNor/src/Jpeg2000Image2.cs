/*
 * Holds a raster image that is saved as JPEG 2000, keeping its bit depth, tags, codec choice,
 * color profile, sizes and resolution in one ImageMetadata2 instance. Each constructor creates a
 * fresh decoder and metadata object, and all but the width/height one go through InitializeSource
 * to attach a data source and store size and depth. Saving runs SaveData then WriteImage.
 * WriteImage uses CreateState to turn the canvas region into three 8-bit component tables and
 * fills a DecodeContext from the metadata. It then encodes either a bare codestream or a
 * container, depending on the codec. The component tables are disposed in a finally block whether
 * encoding ends normally or fails.
 */
using ZenviNor;
using ZenviNor.CadExceptions;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.FileFormats.Jpeg2000;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

internal sealed class Jpeg2000Image2 : CachedImage3
{
    /// <summary>
    /// Width in pixels, set by InitializeSource or NotifyResized. GetDpiX returns it, and
    /// GetRowStride multiplies it by bytes per pixel.
    /// </summary>
    private int pixelWidth;

    private int pixelHeight;

    /// <summary>
    /// Decoder created fresh in each constructor and exposed only through GetPixelBuffer and
    /// SetPixelBuffer.
    /// </summary>
    private JpegScanDecoder pixelData;

    /// <summary>
    /// Holds bit depth, tags, codec, color profile, sizes and resolution. Every constructor creates
    /// it before any other step, because the getters, the setters and WriteImage all read from it.
    /// </summary>
    private ImageMetadata2 options;

    /// <summary>
    /// Tile decoder, assigned only by the decoder-based constructor. It stays null for images built
    /// from a path, stream, canvas or plain size.
    /// </summary>
    private Jpeg2000TileDecoder source;

    /// <summary>
    /// Read and written only through GetTimestamp and SetTimestamp, and holds the default DateTime
    /// until set.
    /// </summary>
    private DateTime timestamp;

    public Jpeg2000Image2(string path, int bitsPerPixel)
    {
        pixelData = new JpegScanDecoder();
        options = new ImageMetadata2();
        if (path == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923673589));
        }
        // The proxy's image supplies GetDpiX and GetDpiY, which InitializeSource stores as this
        // image's width and height.
        ImageProxy proxy = new ImageProxy(path);
        InitializeSource(proxy, proxy.GetImage().GetDpiX(), proxy.GetImage().GetDpiY(), bitsPerPixel);
    }

    public Jpeg2000Image2(Stream stream, int bitsPerPixel)
    {
        pixelData = new JpegScanDecoder();
        options = new ImageMetadata2();
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923673584));
        }
        // Same path as the file constructor, except that the proxy reads from the given stream.
        ImageProxy proxy = new ImageProxy(stream);
        InitializeSource(proxy, proxy.GetImage().GetDpiX(), proxy.GetImage().GetDpiY(), bitsPerPixel);
    }

    public Jpeg2000Image2(int width, int height, int bitsPerPixel)
    {
        pixelData = new JpegScanDecoder();
        options = new ImageMetadata2();
        // Only 24 bits per pixel is accepted here. This constructor sets no data source, so it
        // records only size and depth.
        if (bitsPerPixel != 24)
        {
            throw new Jpeg2000Exception(ResourceStrings2.GetString(-923673115));
        }
        pixelWidth = width;
        pixelHeight = height;
        options.SetBitDepth(bitsPerPixel);
    }

    public Jpeg2000Image2(RasterCanvas canvas, int bitsPerPixel)
    {
        pixelData = new JpegScanDecoder();
        options = new ImageMetadata2();
        if (canvas == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923673124));
        }
        InitializeSource(canvas, canvas.GetDpiX(), canvas.GetDpiY(), bitsPerPixel);
    }

    private Jpeg2000Image2(int width, int height, IBoundsHandler handler, int bitsPerPixel, string[] tags, ReportDocument profile)
    {
        pixelData = new JpegScanDecoder();
        options = new ImageMetadata2();
        InitializeSource(handler, width, height, bitsPerPixel);
        options.SetTags(tags);
        options.SetColorProfile(profile);
    }

    private Jpeg2000Image2(JpegScanDecoder decoder, string[] tags, Jpeg2000Codec codec, ReportDocument profile, Jpeg2000TileDecoder tileDecoder, IBoundsHandler handler)
    {
        pixelData = new JpegScanDecoder();
        options = new ImageMetadata2();
        // Total bit depth is the first component's precision times the component count, e.g.
        // precision 8 with 3 components gives 24. Width and height also come from the first
        // component.
        int bitsPerPixel = (int)(decoder.GetComponents()[0].GetPrecision() * decoder.GetComponentCount());
        int width = (int)decoder.GetComponents()[0].GetWidth();
        int height = (int)decoder.GetComponents()[0].GetHeight();
        source = tileDecoder;
        options.SetTags(tags);
        options.SetCodec(codec);
        // Resolution is taken from the tile decoder's state. InitializeSource runs last and sets
        // the data source, the size and the computed bit depth.
        options.ApplyResolutionSetting(tileDecoder.GetOrCreateState().GetResolutionSetting());
        options.SetColorProfile(profile);
        InitializeSource(handler, width, height, bitsPerPixel);
    }

    internal sealed override ReportDocument GetImageBlock()
    {
        return options.GetColorProfile();
    }

    internal sealed override void SetImageBlock(ReportDocument value)
    {
        options.SetColorProfile(value);
    }

    public sealed override ImageFormat5 GetFileFormat()
    {
        return ImageFormat5.Jpeg2000;
    }

    public sealed override ColorValue GetDefaultOptions()
    {
        ColorValue result = ColorValue.GetBgrTriple();
        // Depths 16, 24 and 32 pick their own preset. Any other depth keeps the BgrTriple value
        // that 24 also uses.
        switch (options.GetBitDepth())
        {
            case 16:
                result = ColorValue.GetPresetS();
                break;
            case 24:
                result = ColorValue.GetBgrTriple();
                break;
            case 32:
                result = ColorValue.GetBgrDefault();
                break;
        }
        return result;
    }

    public sealed override int GetRowStride()
    {
        // Whole bytes per pixel times width, e.g. width 100 at 24 bits gives 100 × 3 = 300.
        // Integer division makes depths below 8 give 0.
        return pixelWidth * (options.GetBitDepth() / 8);
    }

    public sealed override int GetDpiX()
    {
        return pixelWidth;
    }

    public sealed override int GetDpiY()
    {
        return pixelHeight;
    }

    public sealed override int Depth()
    {
        return options.GetBitDepth();
    }

    public sealed override double GetHorizontalResolution()
    {
        // Falls back to 72.0 when no metadata object exists.
        if (options != null)
        {
            return options.GetHorizontalResolution();
        }
        return 72.0;
    }

    public sealed override void SetHorizontalResolution(double value)
    {
        // Marking HasResolution makes WriteImage pass the enabled flag into the encoding context.
        options.SetHasResolution(true);
        options.SetHorizontalResolution(value);
    }

    public sealed override double GetVerticalResolution()
    {
        if (options != null)
        {
            return options.GetVerticalResolution();
        }
        return 72.0;
    }

    public sealed override void SetVerticalResolution(double value)
    {
        options.SetHasResolution(true);
        options.SetVerticalResolution(value);
    }

    public string[] GetTags()
    {
        return options.GetTags();
    }

    public void SetTags(string[] tags)
    {
        options.SetTags(tags);
    }

    public Jpeg2000Codec GetCodec()
    {
        return options.GetCodec();
    }

    internal DateTime GetTimestamp()
    {
        return timestamp;
    }

    internal void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    internal JpegScanDecoder GetPixelBuffer()
    {
        return pixelData;
    }

    internal void SetPixelBuffer(JpegScanDecoder value)
    {
        pixelData = value;
    }

    internal Jpeg2000TileDecoder GetSource()
    {
        return source;
    }

    internal static Jpeg2000Image2 Create(int width, int height, IBoundsHandler handler, int bitsPerPixel, string[] tags, ReportDocument profile)
    {
        return new Jpeg2000Image2(width, height, handler, bitsPerPixel, tags, profile);
    }

    internal static Jpeg2000Image2 Create(JpegScanDecoder decoder, string[] tags, ReportDocument profile, Jpeg2000Codec codec, Jpeg2000TileDecoder tileDecoder, IBoundsHandler handler)
    {
        return new Jpeg2000Image2(decoder, tags, codec, profile, tileDecoder, handler);
    }

    internal static void WriteImage(RasterCanvas canvas, Stream stream, ImageMetadata2 metadata, Rectangle area)
    {
        // The ambient interruption flag is checked before any pixel work or allocation starts.
        IToggleable interruption = AmbientContextHolder.GetCurrent();
        if (interruption != null && interruption.IsInterrupted())
        {
            throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
        }
        DecodeContext context = DecodeContext.CreateDefault();
        // Builds the three component tables from the requested area; the finally block below
        // disposes them.
        StateBlock2 image = CreateState(canvas, area);
        GC.Collect();
        // The flag byte is 0 when the state's epsilon is below 3, and 1 otherwise.
        context.SetFlagByte((byte)(image.GetEpsilon() < 3u ? 0 : 1));
        context.SetNames(metadata.GetTags());
        context.SetEnabled(metadata.GetHasResolution());
        context.SetResolution(metadata.GetResolutionSetting());
        context.SetComplete(metadata.GetFlag());
        // Sizes are copied into the context weights one by one while the phase counts up from 0,
        // so the phase ends equal to the number of sizes. The weights array must hold at least
        // that many entries, or indexing throws.
        if (metadata.GetSizes() != null)
        {
            context.SetPhase(0);
            for (int i = 0; i < metadata.GetSizes().Length; i++)
            {
                context.GetWeights()[i] = metadata.GetSizes()[i];
                int phase = context.GetPhase();
                context.SetPhase(phase + 1);
            }
        }
        try
        {
            // The child cache node lives only for the encode and is disposed before the component
            // tables are released.
            using (CacheNode node = canvas.GetMemoryStrategy().CreateChild())
            {
                // J2K writes a bare codestream and Jp2 writes a container. Any other codec value
                // writes nothing in this switch.
                switch (metadata.GetCodec())
                {
                    case Jpeg2000Codec.J2K:
                        {
                            ProcessingState processing = ProcessingStateFactory.Create(ProcessingKind.Codestream);
                            ColorProfile.Initialize(processing.GetContext(), context, image);
                            ColorProfile.Encode(processing.GetContext(), image, stream, node);
                            ColorProfile.WriteProfile(processing.GetContext(), stream, canvas.GetMemoryStrategy());
                            ColorProfile.Finish(processing.GetContext(), stream);
                            break;
                        }
                    case Jpeg2000Codec.Jp2:
                        {
                            ProcessingState processing = ProcessingStateFactory.Create(ProcessingKind.Container);
                            ImageContainerWriter.Initialize(processing.GetHandler(), context, image);
                            ImageContainerWriter.ReadFrom(processing.GetHandler(), image, stream, node);
                            ColorProfile.WriteProfile(processing.GetHandler().GetProfile(), stream, canvas.GetMemoryStrategy());
                            ImageContainerWriter.WriteTo(processing.GetHandler(), stream);
                            break;
                        }
                }
            }
        }
        finally
        {
            // Runs even when encoding throws or is interrupted, so every component table is
            // released.
            foreach (DimensionHeader item in image.GetSegments())
            {
                item.GetTable().Dispose();
            }
        }
        // The color profile is appended as a trailing record only when it is set and the codec's
        // numeric value is 0. Otherwise the method ends here.
        if (metadata.GetColorProfile() == null || metadata.GetCodec() != 0)
        {
            return;
        }
        DocumentRecord record = new DocumentRecord(metadata.GetColorProfile());
        record.WriteBlock(stream, true);
    }

    public sealed override ImageBase CreateDefaultSource()
    {
        // Copies codec, tags, sizes, flag, resolution and the color profile (wrapped as an XMP
        // packet) into a new options object.
        Jpeg2000Options result = new Jpeg2000Options();
        result.SetCodec(options.GetCodec());
        result.SetLabels(options.GetTags());
        result.SetSizes(options.GetSizes());
        result.SetEnabled(options.GetFlag());
        result.SetResolutionSetting(options.GetResolutionSetting());
        result.SetXmpPacket(new XmpPacketWrapper(options.GetColorProfile()));
        return result;
    }

    protected sealed override void NotifyResized(int width, int height)
    {
        pixelWidth = width;
        pixelHeight = height;
    }

    protected sealed override bool RequiresExclusiveLock(CadRasterImage2.OperationKind operation)
    {
        // Save and Resize need an exclusive lock; every other operation defers to the base rule.
        if (operation == CadRasterImage2.OperationKind.Save || operation == CadRasterImage2.OperationKind.Resize)
        {
            return true;
        }
        return base.RequiresExclusiveLock(operation);
    }

    protected sealed override void SaveData(Stream stream)
    {
        // EnsureCacheEntry runs first, then the whole bounds are encoded with the current
        // metadata. The container is disposed once WriteImage returns.
        EnsureCacheEntry();
        using (StreamContainer container = new StreamContainer(stream))
        {
            WriteImage(this, container.Stream, options, GetBounds());
        }
    }

    private static StateBlock2 CreateState(RasterCanvas canvas, Rectangle area)
    {
        // Always sets up three components sized area.Width by area.Height, whatever the canvas
        // depth.
        CodecInfo codecInfo = CodecInfo.Rgb;
        ValueSlots[] slots = new ValueSlots[3];
        for (int i = 0; i < 3; i++)
        {
            slots[i] = new ValueSlots();
            slots[i].SetSlot6(8u);
            slots[i].SetSlot7(8u);
            slots[i].SetSlot8(0u);
            slots[i].SetSlot0(1u);
            slots[i].SetSlot1(1u);
            slots[i].SetSlot2((uint)area.Width);
            slots[i].SetSlot3((uint)area.Height);
        }
        IToggleable interruption = AmbientContextHolder.GetCurrent();
        if (interruption != null && interruption.IsInterrupted())
        {
            throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
        }
        // The interruption check above runs before this allocation, whose size grows with the
        // area.
        StateBlock2 result = StateBlock2.Create(3u, slots, codecInfo, canvas.GetMemoryStrategy());
        result.SetAlpha(0u);
        result.SetBeta(0u);
        result.SetGamma((uint)area.Width);
        result.SetDelta((uint)area.Height);
        // Only the part of the area that overlaps the canvas is copied; with no overlap, the
        // tables are returned as created.
        Rectangle rectangle = Rectangle.Intersect(area, canvas.GetBounds());
        if (rectangle.Width > 0 && rectangle.Height > 0)
        {
            // E.g. area (10,5,100,50) and canvas bounds (0,0,80,40) overlap at (10,5,70,35). The
            // offset is (-10,-5), which moves the overlap to (0,0,70,35) inside the tables.
            Point point = new Point(canvas.GetBounds().X - area.X, canvas.GetBounds().Y - area.Y);
            int[] imageData = ReadArgbPixels(canvas, rectangle);
            rectangle.X += point.X;
            rectangle.Y += point.Y;
            // Flat index of the first sample of the current row in the area-sized tables, advanced
            // by area.Width for each row.
            int rowStart = rectangle.Y * area.Width;
            // The pixel array is packed at the overlap width, so sourceIndex runs on with no row
            // padding while targetIndex restarts at each new rowStart.
            int sourceIndex = 0;
            IList<int> reds = result.GetSegments()[0].GetTable().GetValues();
            IList<int> greens = result.GetSegments()[1].GetTable().GetValues();
            IList<int> blues = result.GetSegments()[2].GetTable().GetValues();
            int row = 0;
            while (row < rectangle.Height)
            {
                // Interruption is polled once per row.
                if (interruption != null && interruption.IsInterrupted())
                {
                    throw new OperationInterruptedException(ResourceStrings2.GetString(-923560348));
                }
                int targetIndex = rowStart + rectangle.X;
                for (int j = 0; j < rectangle.Width; j++)
                {
                    // Pixels are ARGB ints: red is bits 16–23, green 8–15 and blue 0–7, and alpha
                    // is dropped. E.g. 0xFF336699 gives 0x33, 0x66, 0x99.
                    int color = imageData[sourceIndex];
                    int red = (color >> 16) & 0xFF;
                    int green = (color >> 8) & 0xFF;
                    int blue = color & 0xFF;
                    reds[targetIndex] = red;
                    greens[targetIndex] = green;
                    blues[targetIndex] = blue;
                    sourceIndex++;
                    targetIndex++;
                }
                rowStart += area.Width;
                row++;
            }
        }
        return result;
    }

    private static int[] ReadArgbPixels(RasterCanvas canvas, Rectangle area)
    {
        int[] array = canvas.ReadPixels(area);
        // RenderPattern gets a rectangle at 0,0 because the array is indexed from the top-left of
        // the region just read.
        RasterCheck.RenderPattern(canvas, array, new Rectangle(0, 0, area.Width, area.Height));
        return array;
    }

    private void InitializeSource(IBoundsHandler handler, int width, int height, int bitsPerPixel)
    {
        // Attaches the data source before storing size and depth; every constructor except the
        // width/height one goes through here.
        SetDataSource(handler);
        pixelWidth = width;
        pixelHeight = height;
        options.SetBitDepth(bitsPerPixel);
    }
}
