/*
 * Copies pixel regions between caches and caller buffers, converts rows between pixel layouts, and
 * wraps a raster layer document as a cacheable, resizable and savable image. The two region caches
 * each own a buffer sized to their bounds: ReadSegment copies a sub-area out of that buffer and
 * WriteSegment copies one in, as 32-bit values or as bit-packed bytes. Each converter walks
 * rowCount rows, finds every row start from an offset plus a stride, and rewrites the bytes of
 * width pixels into the target layout. CachedImage keeps one RasterLayerWrapper as its data node,
 * and caching, saving, resizing, rendering and disposal all go through it.
 */
using System;
using System.IO;
using System.Text;

internal sealed partial class DirtyRegionTracker
{
    /// <summary>
    /// Region cache with one int per pixel, stored row by row with a row length equal to the bounds
    /// width.
    /// </summary>
    private sealed class IntRowCopier : DirtyRegionTracker.RegionCache
    {
        private int[] pixelBuffer;
        public IntRowCopier(ZenviNor.Rectangle bounds) : base(bounds)
        {
            // One slot per pixel of the bounds, for example 4 by 3 bounds give 12 ints.
            this.pixelBuffer = new int[bounds.Width * bounds.Height];
        }
        protected override void ReadSegment(ZenviNor.Rectangle targetBounds, int[] target, ZenviNor.Rectangle area)
        {
            // Reading copies from this cache's buffer, laid out by its own bounds, into the
            // caller's array, laid out by targetBounds.
            CopyIntRows(this.pixelBuffer, this.GetBounds(), target, targetBounds, area);
        }
        protected override void WriteSegment(ZenviNor.Rectangle sourceBounds, int[] source, ZenviNor.Rectangle area)
        {
            // Writing is the same copy with the roles swapped, so the caller's data lands at the
            // matching position in this cache's buffer.
            CopyIntRows(source, sourceBounds, this.pixelBuffer, this.GetBounds(), area);
        }
        private static void CopyIntRows(int[] source, ZenviNor.Rectangle sourceBounds, int[] target, ZenviNor.Rectangle targetBounds, ZenviNor.Rectangle area)
        {
            int sourceIndex;
            int targetIndex;
            int row;
            int count;
            int sourceWidth = sourceBounds.Width;
            int targetWidth = targetBounds.Width;
            count = area.Width;
            // Both indexes are relative to their own bounds; for example, source bounds at Left
            // 10, Top 20, Width 100 and an area at Left 15, Top 22 give 2 * 100 + 5 = 205.
            sourceIndex = (area.Top - sourceBounds.Top) * sourceWidth + (area.Left - sourceBounds.Left);
            targetIndex = (area.Top - targetBounds.Top) * targetWidth + (area.Left - targetBounds.Left);
            // An area with zero or negative width copies nothing, which also keeps Array.Copy from
            // being given a negative count.
            if (count > 0)
            {
                // Rows run from area.Top up to but not including area.Bottom, and each step moves
                // both indexes down one row by their own widths.
                for (row = area.Top; row < area.Bottom; row++)
                {
                    // The area must lie inside both bounds, otherwise Array.Copy throws when an
                    // index or count runs past an array.
                    Array.Copy(source, sourceIndex, target, targetIndex, count);
                    sourceIndex += sourceWidth;
                    targetIndex += targetWidth;
                }
            }
        }
    }
    /// <summary>
    /// Region cache that keeps pixels bit-packed by the format's bits per pixel, so it can hold
    /// formats below one byte per pixel.
    /// </summary>
    private sealed class PackedRowCopier : DirtyRegionTracker.RegionCache
    {
        private byte[] pixelData;
        private ZenviNor.PixelDataFormat pixelFormat;
        private int rowStride;
        public PackedRowCopier(ZenviNor.Rectangle bounds, ZenviNor.PixelDataFormat format) : base(bounds)
        {
            this.pixelFormat = format;
            // Row length in bytes is rounded up to whole bytes; for example 1 bit per pixel and
            // width 10 give (10 + 7) / 8 = 2 bytes.
            int stride = (format.BitsPerPixel * bounds.Width + 7) / 8;
            this.rowStride = stride;
            this.pixelData = new byte[bounds.Height * stride];
        }
        public ZenviNor.PixelDataFormat GetPixelFormat()
        {
            return this.pixelFormat;
        }
        protected override void ReadSegment(byte[] target, ZenviNor.Rectangle targetBounds, ZenviNor.RawDataSettings settings, ZenviNor.Rectangle area)
        {
            // The caller's row length comes from settings.LineSize, while this cache uses its own
            // rowStride.
            DirtyRegionTracker.PackedRowCopier.PackBits(target, settings.LineSize, targetBounds, this.pixelData, this.rowStride, this.GetBounds(), area, this.pixelFormat);
        }
        protected override void WriteSegment(byte[] source, int sourceStride, ZenviNor.Rectangle sourceBounds, ZenviNor.Rectangle area)
        {
            DirtyRegionTracker.PackedRowCopier.PackBits(this.pixelData, this.rowStride, this.GetBounds(), source, sourceStride, sourceBounds, area, this.pixelFormat);
        }
        /// <summary>
        /// Copies the area row by row at bit precision, merging with target bytes wherever a row
        /// starts or ends inside a byte. Whole bytes are gathered at bits 24 to 31 of a long
        /// accumulator and written out from there, and bitCount counts how many valid bits it
        /// holds.
        /// </summary>
        private static void PackBits(byte[] target, int targetStride, ZenviNor.Rectangle targetBounds, byte[] source, int sourceStride, ZenviNor.Rectangle sourceBounds, ZenviNor.Rectangle area, ZenviNor.PixelDataFormat format)
        {
            long bits;
            int bitCount;
            int bitsLeft;
            int targetIndex;
            int bitsPerPixel = format.BitsPerPixel;
            int sourceIndex;
            int mask;
            int keepMask;
            int targetRowStart;
            int sourceRowStart;
            int row;
            int bitOffset;
            // The bit phase within a byte is taken from area.Left in absolute coordinates, while
            // the byte offsets below are relative to each bounds, so source and target are read
            // with the same bit phase.
            int startBit = area.Left * bitsPerPixel;
            int rowBits = area.Width * bitsPerPixel;
            // Byte offsets round down, so at 1 bit per pixel an area 13 pixels right of the
            // bounds' left edge starts in byte 1.
            int targetByteOffset = (area.Left - targetBounds.Left) * bitsPerPixel / 8;
            targetRowStart = (area.Top - targetBounds.Top) * targetStride + targetByteOffset;
            int sourceByteOffset = (area.Left - sourceBounds.Left) * bitsPerPixel / 8;
            sourceRowStart = (area.Top - sourceBounds.Top) * sourceStride + sourceByteOffset;
            for (row = area.Top; row < area.Bottom; row++)
            {
                sourceIndex = sourceRowStart;
                targetIndex = targetRowStart;
                bitCount = 0;
                bits = 0L;
                // Each row restarts with an empty accumulator and the same leading bit offset,
                // since every row has the same starting column.
                bitOffset = startBit % 8;
                bitsLeft = rowBits;
                if (bitOffset != 0)
                {
                    // A row starting mid-byte keeps the leading bits already in the target byte
                    // and takes the rest of that byte from the source.
                    byte firstByte = target[targetIndex];
                    int sourceBits = 8 - bitOffset;
                    // For example at 1 bit per pixel and area.Left 3, bitOffset is 3 and
                    // sourceBits 5, so the mask keeps the top 3 target bits and the low 5 bits
                    // come from the source.
                    mask = ~((1 << sourceBits) - 1);
                    bits = firstByte & mask;
                    mask = ~mask;
                    bits |= (uint)(source[sourceIndex++] & mask);
                    // The merged byte is moved to bits 24..31, where whole bytes are flushed from.
                    bits <<= 24;
                    bitCount = 8;
                    bitsLeft -= 8 - bitOffset;
                    // When the whole row fits inside this first byte, bitsLeft goes negative and
                    // bitCount is cut back to the bits that belong to the area; for example
                    // rowBits 2 with bitOffset 3 gives bitCount 5.
                    if (bitsLeft < 0)
                    {
                        bitCount += bitsLeft;
                    }
                }
                while (bitsLeft > 0)
                {
                    // Each source byte is placed right after the bits already held; since flushing
                    // happens once bitCount passes 24, the shift 24 - bitCount never goes
                    // negative.
                    bits |= (uint)(source[sourceIndex++] << 24 - bitCount);
                    bitsLeft -= 8;
                    bitCount += 8;
                    if (bitsLeft < 0)
                    {
                        bitCount += bitsLeft;
                    }
                    // Whole bytes are written when the accumulator nears full or the row ends,
                    // leaving any partial trailing byte in the accumulator.
                    if (bitCount > 24 || bitsLeft <= 0)
                    {
                        while (bitCount >= 8)
                        {
                            target[targetIndex++] = (byte)(bits >> 24);
                            bits <<= 8;
                            bitCount -= 8;
                        }
                    }
                }
                // A trailing partial byte takes its top bitCount bits from the accumulator and
                // keeps the remaining low bits of the target byte, so pixels right of the area are
                // left as they were.
                if (bitCount > 0)
                {
                    // For example bitCount 3 gives keepMask 31, keeping the target's low 5 bits.
                    keepMask = (1 << 8 - bitCount) - 1;
                    byte kept = (byte)(target[targetIndex] & keepMask);
                    keepMask = ~keepMask;
                    bits = (bits >> 24) & keepMask;
                    bits |= kept;
                    target[targetIndex] = (byte)bits;
                }
                // Row starts advance by each side's own stride, independent of how far the indexes
                // moved within the row.
                targetRowStart += targetStride;
                sourceRowStart += sourceStride;
            }
        }
    }
}
internal sealed class LineWriter : BlockEncoder2
{
    protected override void OnComplete()
    {
    }
    /// <summary>
    /// Writes the first count bytes of the encoder's buffer to the output view.
    /// </summary>
    protected override void FlushBuffer(int count)
    {
        IPanelView output = this.GetOutput2();
        byte[] buffer = this.GetBuffer();
        output.Write(buffer, count);
    }
}
/// <summary>
/// Converts 3-byte pixels to 4-byte pixels, swapping the first and third bytes and adding an opaque
/// alpha byte.
/// </summary>
internal sealed class RgbToBgraConverter : PixelRowWriter
{
    protected override void ConvertRgbToBgra(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        int targetIndex;
        for (int row = 0; row < rowCount; row++)
        {
            // Source rows are stepped by the class's TargetStride, while the target uses the
            // targetStride parameter.
            int rowStart = sourceOffset + this.TargetStride * row;
            targetIndex = row * targetStride + targetOffset;
            for (int x = 0, sourceIndex = rowStart;
            x < width;
            x++)
            {
                byte red = source[sourceIndex++];
                byte green = source[sourceIndex++];
                byte blue = source[sourceIndex++];
                target[targetIndex++] = blue;
                target[targetIndex++] = green;
                target[targetIndex++] = red;
                target[targetIndex++] = 255;
            }
        }
    }
}
internal sealed class YuvToRgbConverter2 : YuvToRgbConverter
{
    /// <summary>
    /// Converts 3-byte triples to 3-byte triples through lookup tables indexed by the second and
    /// third byte of each triple.
    /// </summary>
    protected override void ConvertYuvToRgb(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        int clampOffset;
        byte[] clampTable;
        int targetIndex;
        clampOffset = this.pixelSource.GetClampOffset();
        clampTable = this.pixelSource.GetClampTable();
        targetIndex = 0;
        // The loop walks the whole source array in steps of three from index 0 and writes to the
        // target from index 0, without using the offset, width, row count or stride parameters.
        for (int index = 0; index < source.Length; index += 3)
        {
            short luma = source[index];
            short cb = source[index + 1];
            short cr = source[index + 2];
            // The clamp offset lets sums below zero still land inside the clamp table; the blue
            // term is added directly from the cb table.
            target[targetIndex++] = clampTable[clampOffset + luma + this.cbToBlue[cb]];
            // The two green terms are summed and passed through IntMath2.ShiftRight with 16, so
            // those tables hold values carrying 16 extra low bits, unlike the blue and red tables.
            target[targetIndex++] = clampTable[clampOffset + luma + IntMath2.ShiftRight(this.cbToGreen[cb] + this.crToGreen[cr], 16)];
            target[targetIndex++] = clampTable[clampOffset + luma + this.crToRed[cr]];
        }
    }
}
/// <summary>
/// Converts 4-byte pixels to 3-byte pixels by copying the first three bytes in their existing order
/// and dropping the fourth.
/// </summary>
internal sealed class RgbaToBgrConverter : PixelRowWriter
{
    protected override void DropAlphaChannel(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        {
            int targetIndex;
            int row = 0;
            for (; row < rowCount; row++)
            {
                int sourceIndex, x;
                int rowStart = sourceOffset + this.TargetStride * row;
                targetIndex = row * targetStride + targetOffset;
                for (x = 0; x < width; x++)
                {
                    // The source index is recomputed for each pixel from the row start, at four
                    // bytes per pixel.
                    sourceIndex = x * 4 + rowStart;
                    byte first = source[sourceIndex++];
                    byte second = source[sourceIndex++];
                    byte third = source[sourceIndex];
                    target[targetIndex++] = first;
                    target[targetIndex++] = second;
                    target[targetIndex++] = third;
                }
            }
        }
    }
}
internal sealed class PaletteTableBuilder : PaletteUnpacker
{
    /// <summary>
    /// Builds a 256-entry table, one entry for every possible byte of packed palette indexes,
    /// expanding it into PixelsPerByte 15-bit colors of two bytes each.
    /// </summary>
    protected override byte[][] BuildLookup(int[] palette)
    {
        int value;
        byte[][] table = new byte[256][];
        int index, pixel, packed;
        int size = this.RowBytes * this.PixelsPerByte;
        for (value = 0; value < 256; value++)
        {
            table[value] = new byte[size];
            index = 0;
            for (pixel = 0; pixel < this.PixelsPerByte; pixel++)
            {
                // Pixel 0 sits in the highest bits; for example at 2 bits per pixel with mask 3,
                // pixel 0 is value >> 6 & 3 and pixel 3 is value & 3.
                int colorIndex = value >> (8 - (pixel + 1) * this.BitsPerPixel) & this.PixelMask;
                int color = palette[colorIndex];
                int red = (color >> 16) & 255;
                int green = (color >> 8) & 255;
                int blue = color & 255;
                // Dividing by 255 / 31 with rounding maps each 0..255 channel to 0..31, for
                // example 200 gives 24; blue fills bits 0 to 4, green 5 to 9 and red 10 to 14.
                packed = (31 & (int)(blue / 8.225806451612904 + 0.5)) | ((31 & (int)(green / 8.225806451612904 + 0.5)) << 5) | ((31 & (int)(red / 8.225806451612904 + 0.5)) << 10);
                // The 15-bit value is stored low byte first, then high byte.
                table[value][index++] = (byte)packed;
                table[value][index++] = (byte)((packed & 65280) >> 8);
            }
        }
        return table;
    }
}
/// <summary>
/// Expands 2-byte gray pixels to 4-byte pixels, using only the first byte of each pair.
/// </summary>
internal sealed class GrayToBgraConverter : PixelFormatConverter
{
    protected override void ExpandGrayToBgra(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        int targetIndex;
        for (int row = 0; row < rowCount; row++)
        {
            int rowStart = sourceOffset + this.DestStride * row;
            targetIndex = row * targetStride + targetOffset;
            for (int x = 0, sourceIndex = rowStart;
            x < width;
            x++, sourceIndex = sourceIndex + 2)
            {
                // The gray byte goes into all three color bytes, followed by opaque alpha 255.
                byte gray = source[sourceIndex];
                target[targetIndex++] = gray;
                target[targetIndex++] = gray;
                target[targetIndex++] = gray;
                target[targetIndex++] = 255;
            }
        }
    }
}
/// <summary>
/// Image backed by a RasterLayerWrapper data node; width and height are kept in fields and
/// refreshed from the node on resize.
/// </summary>
internal sealed class CachedImage : SizedElementBase
{
    private int height;
    private int width;
    private RasterLayerWrapper dataNode;
    private ObjectSceneState options;
    private bool isCached;
    public CachedImage(string path)
    {
        if (path == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923770204));
        }
        this.Initialize(new ImageProxy(path));
    }
    public CachedImage(Stream stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923770199));
        }
        // The stream is read completely and parsed into a document before the wrapper is built,
        // and the size is taken from the wrapper.
        RasterLayerWrapper layer = new RasterLayerWrapper(LoadDocument(new ZenviNor.StreamContainer(stream)), null);
        this.Initialize(layer, layer.GetWidth(), layer.GetHeight());
    }
    /// <summary>
    /// Builds a new document instead of loading one: a geometry node with one child whose
    /// attributes hold the given width and height. Initialize is not called here, so no handler
    /// type check and no log message take place.
    /// </summary>
    public CachedImage(ObjectSceneState state, int width, int height)
    {
        this.options = state;
        this.width = width;
        this.height = height;
        DrawingState7 document = new DrawingState7();
        document.Geometry = new ConfigNode2();
        document.Geometry.SetName(ResourceStrings2.GetString(-923337632));
        ConfigNode2 child = new ConfigNode2();
        child.SetName(ResourceStrings2.GetString(-923696785));
        child.SetAttributes(new System.Data.PropertyCollection());
        child.GetAttributes().Add(ResourceStrings2.GetString(-923301025), width);
        child.GetAttributes().Add(ResourceStrings2.GetString(-923301044), height);
        document.Geometry.GetChildren().Add(0, child);
        this.dataNode = new RasterLayerWrapper(document, null);
    }
    /// <summary>
    /// Used only through Create.
    /// </summary>
    private CachedImage(int width, int height, IBoundsHandler handler)
    {
        this.Initialize(handler, width, height);
    }
    public override bool IsCached
    {
        get
        {
            return this.isCached;
        }
    }
    /// <summary>
    /// The DPI getters return the stored pixel height and width.
    /// </summary>
    public override int GetDpiY()
    {
        return this.height;
    }
    public override int GetDpiX()
    {
        return this.width;
    }
    public override ImageFormat5 GetFormat()
    {
        return ImageFormat5.Svg;
    }
    /// <summary>
    /// Returns the data node's raster target, or null when there is no data node.
    /// </summary>
    internal CadRasterImage2 GetCachedImage()
    {
        if (this.dataNode == null)
        {
            return null;
        }
        RasterCanvas canvas = this.dataNode.GetRasterTarget();
        return canvas;
    }
    internal ToleranceValue GetRawData()
    {
        ToleranceValue data = null;
        if (this.dataNode != null)
        {
            data = this.dataNode.GetCachedHandle();
        }
        return data;
    }
    internal RasterLayerWrapper GetSourceNode()
    {
        return this.dataNode;
    }
    public override ImageBase CreateDataSource(object[] args)
    {
        ZenviNor.Color background;
        int newWidth;
        int newHeight;
        // Only exactly three arguments are handled here: a color, a width and a height; any other
        // count, or a failed cast or conversion, falls back to the base implementation.
        if (args.Length != 3)
        {
            return base.CreateDataSource(args);
        }
        try
        {
            background = (ZenviNor.Color)args[0];
        }
        catch
        {
            return base.CreateDataSource(args);
        }
        try
        {
            // Convert.ToInt32 accepts numbers and numeric strings; a double rounds to the nearest
            // integer with ties to even, so 12.5 gives 12.
            newWidth = Convert.ToInt32(args[1]);
        }
        catch (Exception)
        {
            return base.CreateDataSource(args);
        }
        try
        {
            newHeight = Convert.ToInt32(args[2]);
        }
        catch (Exception)
        {
            return base.CreateDataSource(args);
        }
        RenderSettings11 settings = new RenderSettings11();
        settings.SetBackground(background);
        settings.SetWidth(newWidth);
        settings.SetHeight(newHeight);
        return settings;
    }
    /// <summary>
    /// Checks disposal first, then creates the node's view at most once; the log message is
    /// published on every call, even when already cached.
    /// </summary>
    public override void CacheData()
    {
        this.VerifyNotDisposed();
        if (!this.isCached)
        {
            if (this.GetSourceNode().GetCachedHandle() == null)
            {
                this.GetSourceNode().SetCachedHandle(this.GetSourceNode().CreateView());
            }
            this.isCached = true;
        }
        MessageBus.Publish(ResourceStrings2.GetString(-923770178), LogLevel.Info);
    }
    /// <summary>
    /// Returns this directly for exporters other than TextPainterBase when the bounds are visible.
    /// Otherwise it picks this for a text painter and the raster target for anything else.
    /// </summary>
    protected override CadRasterImage2 CreateCachedImage(ImageBase source, ZenviNor.Rectangle bounds, IExporter exporter)
    {
        bool isTextPainter;
        isTextPainter = exporter is TextPainterBase;
        if (!isTextPainter && bounds.IsVisible)
        {
            return this;
        }
        CadRasterImage2 image;
        image = !isTextPainter ? this.GetCachedImage() : this;
        // The source's loader is committed only when the chosen image is the same object as the
        // node's current raster target.
        if (object.ReferenceEquals(image, this.GetCachedImage()))
        {
            // Locking this serializes the commit with SaveData, which locks on the same object.
            lock (this)
            {
                this.ApplyChange(source.GetLoader());
            }
        }
        MessageBus.Publish(ResourceStrings2.GetString(-923770231), LogLevel.Info);
        return image;
    }
    protected override void SaveData(Stream stream)
    {
        bool compress;
        Stream output;
        string tempPath;
        output = stream;
        tempPath = string.Empty;
        try
        {
            // With compression settings, the document is first written to a temporary file and
            // then compressed into the caller's stream.
            compress = this.CompressionSettings != null;
            if (compress)
            {
                tempPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                output = new FileStream(tempPath, FileMode.Create);
            }
            lock (this)
            {
                ObjectSceneState state = new ObjectSceneState();
                RenderSettings11 settings = new RenderSettings11();
                // The saved scene uses render settings sized to this image.
                settings.SetSize((ZenviNor.SizeF)this.GetSize());
                state.SetLoader(settings);
                CachedImage.WriteCachedStream(output, this, state, this.GetBounds());
            }
            if (compress)
            {
                // The temporary file is rewound so compression reads it from the start.
                output.Position = 0L;
                StreamCompression.Compress(output, stream, ResourceStrings2.GetString(-923770262));
            }
            MessageBus.Publish(ResourceStrings2.GetString(-923770246), LogLevel.Info);
        }
        finally
        {
            // Only a temporary stream is disposed and its file deleted; the caller's stream stays
            // open, and cleanup errors are ignored so they cannot replace an earlier exception.
            try
            {
                if ((object)output != (object)stream)
                {
                    output.Dispose();
                    File.Delete(tempPath);
                }
            }
            catch
            {
            }
        }
    }
    public override void ResizeCore(int newWidth, int newHeight, ImageTransform transform)
    {
        // The node receives both the new and the current size, and the fields are read back from
        // the node, so they follow whatever size it actually applied.
        this.dataNode.SetBounds(newWidth, newHeight, this.width, this.height);
        this.width = this.dataNode.GetWidth();
        this.height = this.dataNode.GetHeight();
        MessageBus.Publish(ResourceStrings2.GetString(-923770286), LogLevel.Info);
    }
    public override void ResizeCore(int newWidth, int newHeight, ExportOptions2 settings)
    {
        // Delegates to Resize with no transform, ignoring the export settings.
        this.Resize(newWidth, newHeight, ImageTransform.None);
    }
    /// <summary>
    /// User data goes to the raster target first, when there is one, and then to the base.
    /// </summary>
    internal override void SetUserData(object data)
    {
        if (this.GetCachedImage() != null)
        {
            this.GetCachedImage().SetUserData(data);
        }
        base.SetUserData(data);
    }
    protected override void ReleaseManagedResources()
    {
        if (this.dataNode != null)
        {
            // Only the raster target is disposed here.
            IDisposable resource = this.dataNode.GetRasterTarget();
            if (resource != null)
            {
                resource.Dispose();
            }
        }
        base.ReleaseManagedResources();
        MessageBus.Publish(ResourceStrings2.GetString(-923770324), LogLevel.Info);
    }
    internal static CachedImage Create(int width, int height, IBoundsHandler handler)
    {
        CachedImage image = new CachedImage(width, height, handler);
        return image;
    }
    private void Initialize(ImageProxy proxy)
    {
        this.Initialize(proxy, proxy.GetImage().GetDpiX(), proxy.GetImage().GetDpiY());
    }
    /// <summary>
    /// Width and height are stored before the handler type is checked, so they are already set if
    /// ImageLoadException is thrown. Options are always replaced with a fresh ObjectSceneState.
    /// </summary>
    private void Initialize(IBoundsHandler handler, int width, int height)
    {
        this.width = width;
        this.height = height;
        this.options = new ObjectSceneState();
        this.dataNode = handler as RasterLayerWrapper;
        if (this.dataNode == null)
        {
            throw new ImageLoadException(ResourceStrings2.GetString(-923770347));
        }
        MessageBus.Publish(ResourceStrings2.GetString(-923769894), LogLevel.Info);
    }
    internal static void WriteCachedStream(Stream stream, CachedImage image, ObjectSceneState state, ZenviNor.Rectangle bounds)
    {
        ImageExporter5 exporter = new ImageExporter5(stream, state.GetScene());
        // Uses the cached view when CacheData has made one; otherwise a new view is created for
        // this write only and is not stored.
        ToleranceValue data = image.GetRawData() != null ? image.GetRawData() : image.dataNode.CreateView();
        exporter.ExportDocument(data, state.GetIsActive(), image, state.GetLoader());
        MessageBus.Publish(ResourceStrings2.GetString(-923769944), LogLevel.Info);
    }
    internal static void WriteRasterizedImage(Stream stream, RasterCanvas canvas, ObjectSceneState state, ZenviNor.Rectangle bounds)
    {
        // The loader must be RenderSettings11, otherwise ArgumentException is thrown before any
        // rendering.
        RenderSettings11 settings = state.GetLoader() as RenderSettings11;
        if (settings == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923769983));
        }
        byte[] bytes;
        ZenviNor.ImageOptions.RasterizationQualityValue quality;
        quality = settings != null ? (ZenviNor.ImageOptions.RasterizationQualityValue)(int)settings.GetQuality() : ZenviNor.ImageOptions.RasterizationQualityValue.High;
        // Both the width and the height must be positive.
        if (settings.GetWidth() <= 0f || settings.GetHeight() <= 0f)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923770047));
        }
        // The canvas is rendered with winding fill into a data object, exported as markup text and
        // written as UTF-8 bytes with no byte order mark.
        ToleranceValue data = new FrameRenderer3(canvas, FillMode.Winding).Render(settings, bounds);
        IStringCodec codec = state.GetScene();
        string markup = MarkupExporter.Export(data, false, codec, state.GetIsActive(), quality);
        bytes = Encoding.UTF8.GetBytes(markup);
        stream.Write(bytes, 0, bytes.Length);
        MessageBus.Publish(ResourceStrings2.GetString(-923769944), LogLevel.Info);
    }
    internal void ApplyChange(RenderSettings2 settings)
    {
        this.dataNode.Commit(settings);
        MessageBus.Publish(ResourceStrings2.GetString(-923770074), LogLevel.Info);
    }
    internal static DrawingState7 LoadDocument(ZenviNor.StreamContainer container)
    {
        MessageBus.Publish(ResourceStrings2.GetString(-923770109), LogLevel.Info);
        DrawingState7 document = null;
        // Both the container and its stream are rewound, so the whole stream is read regardless of
        // its earlier position; this needs a seekable stream with a known length.
        container.SeekBegin();
        container.Stream.Position = 0L;
        byte[] buffer = new byte[container.Stream.Length];
        // A single Read call may return fewer bytes than requested, so reading is repeated until
        // the buffer is full or the stream ends.
        int offset = 0;
        int read;
        while (offset < buffer.Length && (read = container.Stream.Read(buffer, offset, buffer.Length - offset)) > 0)
        {
            offset += read;
        }
        MemoryStream memory = new MemoryStream(buffer);
        try
        {
            // The text is decoded as UTF-8, and StreamReader skips a leading byte order mark if
            // there is one.
            StreamReader reader = new StreamReader(memory, Encoding.UTF8);
            try
            {
                string text = reader.ReadToEnd();
                DrawingState7 parsed;
                // A parse failure is passed on to the caller, and the closing log message is not
                // published.
                parsed = MetadataParser.ParseXml(text);
                // The caption is the file name found through the stream, or empty when none is
                // found.
                parsed.SetCaption(GetFileName(container.Stream));
                document = parsed;
            }
            finally
            {
                ((IDisposable)reader).Dispose();
            }
        }
        finally
        {
            ((IDisposable)memory).Dispose();
        }
        MessageBus.Publish(ResourceStrings2.GetString(-923770084), LogLevel.Info);
        return document;
    }
    /// <summary>
    /// Follows SharedStream wrappers down to their inner streams until it reaches a FileStream,
    /// whose Name is returned; any other stream gives an empty string.
    /// </summary>
    private static string GetFileName(Stream stream)
    {
        FileStream fileStream = stream as FileStream;
        if (fileStream != null)
        {
            return fileStream.Name;
        }
        SharedStream shared = stream as SharedStream;
        if (shared != null)
        {
            return GetFileName(shared.GetInnerStream());
        }
        return string.Empty;
    }
    /// <summary>
    /// Renders this image with the given fill mode, using the source's loader and the bounds.
    /// </summary>
    internal override ToleranceValue CreateRenderer(ImageBase source, FillMode mode, ZenviNor.Rectangle bounds)
    {
        ShapeRenderer2 renderer = new ShapeRenderer2(this, mode);
        ToleranceValue result = renderer.Render(source.GetLoader(), bounds);
        return result;
    }
}
/// <summary>
/// Converts 3-byte color triples to palette indexes packed several per byte, highest bits first.
/// </summary>
internal sealed class IndexedPixelPacker : IndexedRowConverter2
{
    protected override void ConvertRowIndexed(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride, int startShift)
    {
        int shift;
        int targetIndex;
        {
            int sourceIndex;
            int row = 0;
            for (; row < rowCount; row++)
            {
                int rowStart = sourceOffset + this.DestStride * row;
                targetIndex = row * targetStride + targetOffset;
                // Each row starts at startShift, so packing always begins at a fresh byte.
                shift = startShift;
                sourceIndex = rowStart;
                for (int x = 0; x < width; x++)
                {
                    int colorIndex;
                    byte red = source[sourceIndex++];
                    byte green = source[sourceIndex++];
                    byte blue = source[sourceIndex++];
                    // The three bytes are combined into an opaque ARGB value, with the first byte
                    // as red, before looking up the nearest palette entry.
                    int argb = -16777216 | (red << 16) | (green << 8) | blue;
                    colorIndex = this.bitReader.GetNearestColorIndex(argb);
                    // Indexes above maxColorIndex are replaced by Threshold.
                    if (colorIndex > this.maxColorIndex)
                    {
                        colorIndex = this.Threshold;
                    }
                    // The cast to byte drops any bits shifted past bit 7; pendingByte is a field,
                    // so the partly filled byte lives on the object while it is built.
                    byte packedBits = (byte)(colorIndex << shift);
                    this.pendingByte |= packedBits;
                    shift -= this.SourceBitsPerPixel;
                    // A byte is written once it is full or at the last pixel of a row; for example
                    // at 4 bits per pixel and startShift 4, pixel 0 goes to bits 4 to 7, pixel 1
                    // to bits 0 to 3, the shift drops to -4 and the byte is written.
                    if (shift < 0 || x + 1 == width)
                    {
                        shift = this.initialShift;
                        target[targetIndex++] = this.pendingByte;
                        this.pendingByte = 0;
                    }
                }
            }
        }
    }
}
/// <summary>
/// Converts 2-byte 5-5-5 pixels to 3-byte pixels written blue, green, red.
/// </summary>
internal sealed class Rgb555ToBgrConverter : PixelFormatConverter
{
    protected override void ConvertRgb555ToBgr(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        {
            int targetIndex;
            int row = 0;
            for (; row < rowCount; row++)
            {
                int x, packed;
                int rowStart = sourceOffset + this.DestStride * row;
                targetIndex = row * targetStride + targetOffset;
                for (x = 0; x < width; x++)
                {
                    int byteOffset = x * 2;
                    // The pixel is read low byte first; bit 15 is not used.
                    packed = source[rowStart + byteOffset] | (source[rowStart + byteOffset + 1] << 8);
                    // Each 5-bit field is scaled by 255 / 31 and rounded, so 31 gives 255 and 16
                    // gives 132.
                    byte red = (byte)(8.225806451612904 * ((packed & 31744) >> 10) + 0.5);
                    byte green = (byte)(8.225806451612904 * ((packed & 992) >> 5) + 0.5);
                    byte blue = (byte)(8.225806451612904 * (packed & 31) + 0.5);
                    target[targetIndex++] = blue;
                    target[targetIndex++] = green;
                    target[targetIndex++] = red;
                }
            }
        }
    }
}
internal sealed class GrayAlphaExpander : PixelRowWriter
{
    /// <summary>
    /// Output is two bytes per input byte, so a target row needs width * 2 bytes.
    /// </summary>
    protected override void ExpandGrayWithAlpha(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        for (int row = 0; row < rowCount; row++)
        {
            int targetIndex = row * targetStride + targetOffset;
            int sourceIndex = sourceOffset + TargetStride * row;
            // Every source byte becomes a gray byte followed by an opaque alpha byte; each row is
            // read at the source offset and stride and written at the target offset and stride.
            for (int x = 0; x < width; x++)
            {
                target[targetIndex] = source[sourceIndex];
                target[targetIndex + 1] = 255;
                targetIndex += 2;
                sourceIndex++;
            }
        }
    }
}
/// <summary>
/// Converts 3-byte pixels through the int table buff, which is split into segments of 256 entries.
/// </summary>
internal sealed class LookupRgbConverter : ColorTableBuilder
{
    protected override void ConvertLookupRgbToBgr(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        for (int row = 0; row < rowCount; row++)
        {
            int sourceIndex = sourceOffset + this.DestStride * row;
            int targetIndex = row * targetStride + targetOffset;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // Each output byte is the sum of three table entries, one per input byte, taken
                // from segments 256 apart, and then shifted right by 16; the cast keeps only the
                // low 8 bits of the result.
                target[targetIndex++] = (byte)((this.buff[third] + this.buff[second + 256] + this.buff[first + 512]) >> 16);
                target[targetIndex++] = (byte)((this.buff[third + 768] + this.buff[second + 1024] + this.buff[first + 1280]) >> 16);
                target[targetIndex++] = (byte)((this.buff[third + 1280] + this.buff[second + 1536] + this.buff[first + 1792]) >> 16);
            }
        }
    }
}
/// <summary>
/// Same table conversion as for 3-byte pixels, but the source has four bytes per pixel.
/// </summary>
internal sealed class LookupRgbaConverter : ColorTableBuilder
{
    protected override void ConvertLookupRgbaToBgr(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        int targetIndex;
        for (int row = 0; row < rowCount; row++)
        {
            int rowStart = sourceOffset + this.DestStride * row;
            targetIndex = row * targetStride + targetOffset;
            int sourceIndex = rowStart;
            for (int x = 0; x < width; x++)
            {
                byte first = source[sourceIndex++];
                byte second = source[sourceIndex++];
                byte third = source[sourceIndex++];
                // The fourth source byte is skipped.
                sourceIndex++;
                target[targetIndex++] = (byte)((this.buff[third] + this.buff[second + 256] + this.buff[first + 512]) >> 16);
                target[targetIndex++] = (byte)((this.buff[third + 768] + this.buff[second + 1024] + this.buff[first + 1280]) >> 16);
                target[targetIndex++] = (byte)((this.buff[third + 1280] + this.buff[second + 1536] + this.buff[first + 1792]) >> 16);
            }
        }
    }
}
/// <summary>
/// Reads one 4-byte float per pixel and writes it as opaque gray in four bytes.
/// </summary>
internal sealed class FloatToBgraConverter : PixelRowWriter
{
    protected override void ConvertFloatToBgra(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        int targetIndex;
        for (int row = 0; row < rowCount; row++)
        {
            int rowStart = sourceOffset + this.TargetStride * row;
            targetIndex = row * targetStride + targetOffset;
            int sourceIndex = rowStart;
            for (int x = 0; x < width; x++)
            {
                // BitConverter reads the float in the machine's byte order, and the cast to byte
                // truncates, so 127.9 gives 127.
                byte gray = (byte)BitConverter.ToSingle(source, sourceIndex);
                target[targetIndex++] = gray;
                target[targetIndex++] = gray;
                target[targetIndex++] = gray;
                target[targetIndex++] = 255;
                sourceIndex += 4;
            }
        }
    }
}
/// <summary>
/// Converts four-channel pixels to three output bytes, first to 0..255 color channels and then
/// through the yuvTable segments.
/// </summary>
internal sealed class CmykToBgrConverter : YuvTableBase
{
    protected override void ConvertCmykToBgr(byte[] source, int sourceOffset, int reserved, int width, int rowCount, byte[] target, int targetOffset, int targetStride)
    {
        int sourceIndex;
        int targetIndex;
        for (int row = 0; row < rowCount; row++)
        {
            int rowStart = sourceOffset + this.TargetStride * row;
            targetIndex = row * targetStride + targetOffset;
            for (int x = 0; x < width; x++)
            {
                // The pixel size comes from channelInfo, and only the first four bytes of each
                // pixel are read.
                sourceIndex = x * this.channelInfo.GetBytesPerPixel() + rowStart;
                double cyan, magenta, yellow, black;
                byte red, green, blue;
                // Each stored byte is inverted into a 0..1 ink amount, so a byte of 255 means no
                // ink.
                cyan = 1d - source[sourceIndex++] / 255d;
                magenta = 1d - source[sourceIndex++] / 255d;
                yellow = 1d - source[sourceIndex++] / 255d;
                black = 1d - source[sourceIndex] / 255d;
                // With the inversions this equals first byte * fourth byte / 255; for example 255
                // and 128 give 128. The result is clamped to 0..255 and truncated.
                red = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - cyan) * (1d - black)));
                green = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - magenta) * (1d - black)));
                blue = (byte)Math.Max(0d, Math.Min(255d, 255d * (1d - yellow) * (1d - black)));
                // Each output byte sums three table entries from segments 256 apart and shifts
                // right by 16, as in the lookup converters.
                target[targetIndex++] = (byte)((this.yuvTable[red] + this.yuvTable[green + 256] + this.yuvTable[blue + 512]) >> 16);
                target[targetIndex++] = (byte)((this.yuvTable[red + 768] + this.yuvTable[green + 1024] + this.yuvTable[blue + 1280]) >> 16);
                target[targetIndex++] = (byte)((this.yuvTable[red + 1280] + this.yuvTable[green + 1536] + this.yuvTable[blue + 1792]) >> 16);
            }
        }
    }
}
