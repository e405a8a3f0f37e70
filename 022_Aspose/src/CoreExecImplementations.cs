/*
 * Gathers format-level helpers for reading, writing and drawing images. Table and chunk parsers
 * turn compressed or packed bytes into entries, palettes, XMP packets and pixels, while a loader
 * probes a stream, decodes a raster through a host call and passes it to an importer chosen by
 * format. Drawing is a visitor that walks a node tree on a Graphics, pairing each Enter with a
 * Leave that push and pop transform and clip state on two stacks. It holds the brushes, pens,
 * fonts, paths and images it draws with in one list until the top-level render call disposes them.
 * The buffer classes fix their row layout or slice copies up front: stored data must match the
 * computed size, and a slice copy is written back only when that slice is released.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Aspose.PSD;
using Aspose.PSD.Brushes;
using Aspose.PSD.CoreExceptions;
using Aspose.PSD.CoreExceptions.ImageFormats;
using Aspose.PSD.Extensions;
using Aspose.PSD.FileFormats.Psd;
using Aspose.PSD.FileFormats.Psd.Layers;
using Aspose.PSD.Shapes;
using Aspose.PSD.Xmp;
using Aspose.PSD.Xmp.Schemas.XmpBaseSchema;
using Aspose.Rendering;

internal sealed partial class StreamEnumerable : TokenNavigator
{
    internal ComparerBase source;
    public StreamEnumerable(ComparerBase comparer)
    {
        source = comparer;
    }

    public override IEnumerable<EnumerationItem> Enumerate(EnumerationItem item, IEnumerable<EnumerationItem> items, FlagHolder flags)
    {
        // Hands the arguments and this instance, as owner, to a new EnumerateIterator and returns
        // that object as the sequence.
        return new EnumerateIterator(-2)
        {
            owner = this,
            item = item,
            items = items,
            flags = flags
        };
    }
}

/// <summary>
/// Reads a resource table laid out as all entry headers first, then one zlib-compressed block
/// holding every entry body. The header count and compressed size come from the SizedBlockInfo
/// given at construction.
/// </summary>
internal sealed class SortedTableReader : TableReaderBase, ITableReader
{
    private BigEndianReader2 reader;
    private SizedBlockInfo blockInfo;
    public SortedTableReader(BigEndianReader2 reader, SizedBlockInfo blockInfo)
    {
        this.reader = reader;
        this.blockInfo = blockInfo;
    }

    public SortedDictionary<string, ResourceTableWriter.TableEntry> ReadEntries()
    {
        // Keys are entry names compared ordinally, so they sort by code unit, and a name that
        // repeats keeps only the last entry read for it.
        SortedDictionary<string, ResourceTableWriter.TableEntry> entries = new SortedDictionary<string, ResourceTableWriter.TableEntry>(StringComparer.Ordinal);
        // All headers are read before any body because the compressed block follows the whole
        // header array in the stream.
        TableReaderBase.EntryHeader[] headers = new TableReaderBase.EntryHeader[(int)blockInfo.GetLength()];
        for (int index = 0; index < blockInfo.GetLength(); index++)
        {
            headers[index] = ReadEntryHeader(reader);
        }

        // Checks that the stream still holds the full compressed block before reading it; a
        // truncated table is reported with both the expected and the available byte counts.
        if (GetRemainingLength(reader) < blockInfo.GetBlockSize())
        {
            throw new ExportException(string.Format(StringTable.DecodeString(2109579371), blockInfo.GetBlockSize(), GetRemainingLength(reader)));
        }

        byte[] compressed = reader.ReadBytes((int)blockInfo.GetBlockSize());
        // The whole block is inflated once, and the headers are validated against the inflated
        // length before any body is read.
        byte[] data = ZlibCodec.Decompress(compressed);
        ValidateHeaders(headers, (uint)data.Length);
        // A fresh cache is assigned on every call, so nothing from an earlier ReadEntries call on
        // this reader carries over.
        entryCache = new TableReaderBase.EntryCache();
        int offset = 0;
        // offset advances through the inflated data as each entry is read in header order. The
        // check after each read stops the loop as soon as an entry has run past the end of the
        // data.
        for (int index = 0; index < blockInfo.GetLength(); index++)
        {
            entries[headers[index].GetName()] = ReadEntry(data, headers[index], index, ref offset);
            if (offset > data.Length)
            {
                throw new ExportException(StringTable.DecodeString(2109581307));
            }
        }

        // Second pass over the finished dictionary, given the raw data and the headers together.
        ResolveEntries(data, headers, entries);
        return entries;
    }

    public RecordHeader3 GetHeader()
    {
        return blockInfo;
    }
}

/// <summary>
/// Hands out pixel slices as SourceRegion values. When the subset enumerator is looped and a slice
/// covers only part of its array, the slice is worked on as a private copy, which is written back
/// on release unless enumeration is reversed.
/// </summary>
internal sealed class ArrayPixelBuffer<T> : LockedEnumerator<T>
{
    private T[] buffer;
    public ArrayPixelBuffer(ResizableBuffer<T> source, RectangleSubsetEnumerator<T> subset) : base(source, subset)
    {
    }

    protected override SourceRegion<T> CreateValue(ArraySlice2<T> slice)
    {
        // Whole-array slices and non-looped enumeration expose the source array directly with the
        // slice's start and count, so writes land in the source itself. buffer is cleared so that
        // ReleaseItem does nothing for them.
        if (!subsetEnumerator.isLooped || slice.IsWhole())
        {
            buffer = null;
            return new SourceRegion<T>(slice.ToArray(), slice.start, slice.count, Rectangle.Empty);
        }

        // Example: a slice with start 40 and count 10 copies elements 40 to 49 into a new
        // 10-element array indexed from 0.
        buffer = new T[slice.count];
        ArrayHelper2.CopyArrayRange(slice.ToArray(), slice.start, buffer, 0, slice.count);
        return new SourceRegion<T>(buffer, Rectangle.Empty);
    }

    protected override void ReleaseItem(ArraySlice2<T> slice)
    {
        // Only slices that got a private buffer in CreateValue are handled here. In reversed
        // enumeration the buffer is dropped without being copied back into the source.
        if (buffer != null)
        {
            if (!subsetEnumerator.isReversed)
            {
                ArrayHelper2.CopyArrayRange(buffer, 0, slice.ToArray(), slice.start, slice.count);
            }

            buffer = null;
        }
    }
}

/// <summary>
/// Parses a PLTE chunk body: each consecutive group of three bytes (red, green, blue) becomes one
/// opaque 32-bit ARGB color in a ColorPalette.
/// </summary>
internal sealed class PalettePngChunk : PngChunk
{
    public PalettePngChunk()
    {
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ChunkKind GetChunkType() => ChunkKind.PLTE;

    protected override ChunkBase ReadChunk(BigEndianStream stream, int length)
    {
        // Each entry is exactly three bytes, so a length such as 10 cannot split into whole
        // entries and is rejected before anything is read.
        if (length % 3 != 0)
        {
            throw new ImageLoadException("The length property value of a PLTE Chunk is indivisible by 3 evenly");
        }

        int[] colors = new int[length / 3];
        byte[] data = new byte[length];
        // A single Read that returns fewer bytes than requested is treated as truncated data. No
        // retry is made.
        if (stream.Read(data, 0, data.Length) < length)
        {
            throw new PngImageException("The data length is too small");
        }

        int colorIndex = 0;
        for (int position = 0; position < length; position += 3)
        {
            // Puts alpha 255 in the top byte with red, green and blue below it, so bytes 0x12,
            // 0x34, 0x56 become 0xFF123456. unchecked is required because 0xFF000000 exceeds int's
            // maximum.
            int color = unchecked((int)0xFF000000) | (data[position] << 16) | (data[position + 1] << 8) | data[position + 2];
            colors[colorIndex] = color;
            colorIndex++;
        }

        PaletteChunk chunk = new PaletteChunk(new ColorPalette(colors));
        return chunk;
    }
}

/// <summary>
/// Pairs parsed TrueType font data with the byte source it came from and tags the pair with the TTF
/// cell kind.
/// </summary>
internal sealed class TrueTypeFontResource : ImageSource
{
    private TrueTypeFontData fontData;
    public TrueTypeFontResource(TrueTypeFontData fontData, ByteSourceBase source) : base(CellKind.TTF, source)
    {
        this.fontData = fontData;
    }

    public TrueTypeFontData Font()
    {
        return fontData;
    }
}

/// <summary>
/// Computes a per-element byte size once for each type argument. Value types use their marshaled
/// size, which can differ from the managed size (bool gives 4), and reference types use the pointer
/// size.
/// </summary>
internal static class ElementSize<T>
{
    public static readonly int ElementSize2;
    static ElementSize()
    {
        Type type = typeof(T);
        if (type.IsValueType)
        {
            ElementSize2 = Marshal.SizeOf(type);
            return;
        }

        // A reference type's element is a reference, so IntPtr.Size applies: 8 in a 64-bit process
        // and 4 in a 32-bit one.
        ElementSize2 = IntPtr.Size;
    }
}

/// <summary>
/// UUID box that carries an XMP packet as UTF-8 XML after a KeySize-byte UUID prefix. The parsed
/// packet is the live state, and the payload bytes are rebuilt from it on demand.
/// </summary>
internal sealed class XmpMetadataBlock : Jpeg2000UuidBox
{
    private XmpPacketWrapper packet;
    /// <summary>
    /// SetPacket(null) runs again after the chained constructor has already built a default packet.
    /// The packet is therefore replaced by a second default with a new GUID and current timestamps.
    /// </summary>
    public XmpMetadataBlock() : this(null)
    {
        SetPacket(null);
    }

    public XmpMetadataBlock(XmpPacketWrapper packet) : base(1970628964, Constants2.KeyBytes)
    {
        SetPacket(packet);
    }

    /// <summary>
    /// Decodes the payload field left by base construction as UTF-8 XML and keeps the packet the
    /// reader parses from it.
    /// </summary>
    public XmpMetadataBlock(int type, byte[] data) : base(type, data)
    {
        string xml = Encoding.UTF8.GetString(payload, 0, payload.Length);
        XmpPacketReader reader = new XmpPacketReader(xml, false);
        SetPacket(reader.GetPacket());
    }

    public XmpPacketWrapper Packet()
    {
        return packet;
    }

    /// <summary>
    /// A null value yields a fresh packet. It has a header with a new random GUID string, a trailer
    /// built with true, empty metadata, and a basic package whose creation and modification dates
    /// are the same UTC instant.
    /// </summary>
    public void SetPacket(XmpPacketWrapper value)
    {
        XmpPacketWrapper wrapper = value;
        if (wrapper == null)
        {
            XmpHeaderPi header = new XmpHeaderPi(Guid.NewGuid().ToString());
            XmpTrailerPi trailer = new XmpTrailerPi(true);
            XmpMeta meta = new XmpMeta();
            wrapper = new XmpPacketWrapper(header, trailer, meta);
            XmpBasicPackage basicPackage = new XmpBasicPackage();
            DateTime now = DateTime.UtcNow;
            basicPackage.SetModifyDate(now);
            basicPackage.SetCreatedDate(now);
            wrapper.AddPackage(basicPackage);
        }

        packet = wrapper;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override byte[] GetPayload()
    {
        string xml = packet.GetXmlString();
        byte[] xmlBytes = Encoding.UTF8.GetBytes(xml);
        byte[] result = new byte[Constants2.KeySize + xmlBytes.Length];
        // Array.Copy without offsets copies from index 0 of both arrays, so the GUID occupies the
        // front of the result.
        Array.Copy(GetUuid().ToByteArray(), result, Constants2.KeySize);
        Array.Copy(xmlBytes, 0, result, Constants2.KeySize, xmlBytes.Length);
        return result;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override void SetPayload(byte[] value)
    {
        byte[] data = value;
        byte[] uuidBytes = new byte[Constants2.KeySize];
        Array.Copy(data, uuidBytes, uuidBytes.Length);
        SetUuid(new Guid(uuidBytes));
        payload = new byte[data.Length - uuidBytes.Length];
        Array.Copy(data, uuidBytes.Length, payload, 0, payload.Length);
        string xml = Encoding.UTF8.GetString(payload, 0, payload.Length);
        XmpPacketReader reader = new XmpPacketReader(xml, false);
        SetPacket(reader.GetPacket());
    }

    /// <summary>
    /// Written data goes through GetPayload, so it reflects the current packet rather than the
    /// stored payload field.
    /// </summary>
    protected override byte[] GetData()
    {
        return GetPayload();
    }
}

internal static class ByteRangeLoader
{
    /// <summary>
    /// Builds a GlyphTable from the bytes starting at the stream's current position, taking their
    /// count from a named child entry.
    /// </summary>
    public static GlyphTable LoadBlock(StreamContainer stream, NamedChildren children)
    {
        TextBase child = children.GetChild(StringTable.DecodeString(2109491416));
        // Precondition: the child must exist and be a ColorSpaceType2. The as cast yields null
        // otherwise, and the GetLength call then throws.
        ColorSpaceType2 lengthEntry = child as ColorSpaceType2;
        byte[] data = stream.ToBytes(stream.Position, lengthEntry.GetLength());
        return new GlyphTable(data, children);
    }
}

internal abstract partial class ScanlineBuffer
{
    private int width;
    private int stride;
    private Size size;

    /// <summary>
    /// Receives a buffer that SetData has already checked to be exactly stride × height bytes.
    /// </summary>
    internal abstract void Store(byte[] data);

    /// <summary>
    /// Fills the zeroed stride × height buffer that CreateBuffer allocates.
    /// </summary>
    internal abstract void Load(byte[] data);

    /// <summary>
    /// Stride is derived once here from the size and the width through GetRowSize. CreateBuffer and
    /// SetData both size their data as stride × height.
    /// </summary>
    protected ScanlineBuffer(Size size, int width)
    {
        SetSize(size);
        SetWidth(width);
        SetStride(PsdStringIO.GetRowSize(size, width));
    }

    public int Width()
    {
        return width;
    }

    private void SetWidth(int value)
    {
        width = value;
    }

    public int Stride()
    {
        return stride;
    }

    private void SetStride(int value)
    {
        stride = value;
    }

    public Size Size()
    {
        return size;
    }

    private void SetSize(Size value)
    {
        size = value;
    }

    public virtual ChunkedByteArray CreateBuffer()
    {
        // The product is computed as a long so that stride × height can exceed int range (40000 ×
        // 60000 = 2,400,000,000). ValidateAllocationSize sees that true size before any array is
        // allocated.
        long rowStride = Stride();
        Size bufferSize = Size();
        long length = rowStride * bufferSize.Height;
        PsdStringIO.ValidateAllocationSize(length);
        byte[] data = new byte[length];
        Load(data);
        return new ChunkedByteArray(data);
    }

    public void SetData(byte[] data)
    {
        // The input must be exactly stride × height bytes; stride 12 with height 5 requires 60.
        long rowStride = Stride();
        Size bufferSize = Size();
        long length = rowStride * bufferSize.Height;
        if (data.Length != length)
        {
            throw new ArgumentException(StringTable.DecodeString(2109638488), StringTable.DecodeString(2109638505));
        }

        // When MustCloneData says so, Store gets a full copy of the byte array, so later writes by
        // the caller do not reach the stored data.
        if (MustCloneData())
        {
            data = (byte[])data.Clone();
        }

        Store(data);
    }
}

/// <summary>
/// Each method forwards to a function in the embedded resource host selected by a fixed key string.
/// The arguments are packed into an object array, and the returned object is cast to the expected
/// type.
/// </summary>
internal static class NativeImageBridge
{
    internal static int QueryInt()
    {
        return (int)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "9iY1m;c6Ke", null);
    }

    internal static bool QueryBool()
    {
        return (bool)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "T2elj;c6Kg", null);
    }

    internal static bool CheckImage(Image image)
    {
        object[] arguments = new object[1];
        arguments[0] = image;
        return (bool)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "W)Zhs;c6KN", arguments);
    }

    internal static void ApplyRegion(RasterImage image, IList<int> indices, Rectangle bounds)
    {
        // The argument array order is image, indices, bounds.
        object[] arguments = new object[3];
        arguments[0] = image;
        arguments[1] = indices;
        arguments[2] = bounds;
        EmbeddedResourceHost.GetHostInstance().InvokeAction(EmbeddedResourceHost.GetResourceStream(), "p/P*l;c6KO", arguments);
    }

    /// <summary>
    /// Exposes only a rectangle's size: Bounds is rebased to origin 0, 0, so a rectangle at (10,
    /// 20) sized 30 × 40 reports (0, 0, 30, 40).
    /// </summary>
    private sealed class RectangleBounds : IObjectWithBounds
    {
        private Rectangle bounds;
        public RectangleBounds(Rectangle bounds)
        {
            this.bounds = bounds;
        }

        public Rectangle Bounds => new Rectangle(0, 0, bounds.Width, bounds.Height);
        public int Height => bounds.Height;
        public Size Size => new Size(bounds.Width, bounds.Height);
        public int Width => bounds.Width;
    }
}

/// <summary>
/// Visitor that draws a node tree onto a Graphics. Each Enter/Leave pair pushes and pops transform
/// and clip state, and PathConverter assembles paths that are filled or stroked on leave. Created
/// drawing objects are held in disposables until RenderNode finishes.
/// </summary>
internal sealed class GraphicsRenderer2 : GarmenixRenderVisitor
{
    /// <summary>
    /// One shared default StringFormat is used for every text draw and layout.
    /// </summary>
    private static readonly StringFormat stringFormat;
    private readonly Graphics graphics;
    private readonly Stack<Matrix> transformStack;
    private readonly Stack<Region> clipStack;
    private readonly PathConverter pathConverter;
    private readonly List<IDisposable> disposables;

    static GraphicsRenderer2()
    {
        stringFormat = new StringFormat();
    }

    public GraphicsRenderer2(Graphics graphics)
    {
        if (graphics == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109490213));
        }

        this.graphics = graphics;
        // Ensures a matrix exists, because CreateBaseTransform and PushState read its elements
        // directly.
        if (this.graphics.Transform == null)
        {
            this.graphics.Transform = new Matrix();
        }

        transformStack = new Stack<Matrix>();
        clipStack = new Stack<Region>();
        pathConverter = new PathConverter();
        disposables = new List<IDisposable>();
    }

    /// <summary>
    /// Switches to points at scale 1 while drawing, so node coordinates are interpreted in points.
    /// The caller's unit and scale are restored in the outer finally.
    /// </summary>
    public void RenderNode(GarmenixNode node)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109490303));
        }

        GraphicsUnit pageUnit = graphics.PageUnit;
        float pageScale = graphics.PageScale;
        graphics.PageUnit = GraphicsUnit.Point;
        graphics.PageScale = 1f;
        // This BeginUpdate is paired with the EndUpdate in the outer finally.
        graphics.BeginUpdate();
        try
        {
        using (TempFontLoader fontLoader = new TempFontLoader())
        {
            // The font cache is reset both before and after drawing and initialized in between, so
            // each render starts from its own cache.
            FontCache.ResetInstance();
            try
            {
                FontCache.GetInstance().Initialize(true);
                if (node.IsVisible())
                {
                    node.Accept(this);
                }
            }
            finally
            {
                // An update still open at this point is ended and reopened, so the outer finally's
                // EndUpdate still has a matching BeginUpdate.
                if (graphics.IsInBeginUpdateCall)
                {
                    graphics.EndUpdate();
                    graphics.BeginUpdate();
                }

                FontCache.ResetInstance();
            }
        }
        }
        finally
        {
            graphics.EndUpdate();
            // Disposal waits until after EndUpdate. The list is then cleared so the same renderer
            // can draw again.
            foreach (IDisposable disposable in disposables)
            {
                disposable.Dispose();
            }

            disposables.Clear();
            graphics.PageScale = pageScale;
            graphics.PageUnit = pageUnit;
        }
    }

    /// <summary>
    /// Renders the node under a transform offset by x, y and scaled by scale, then converts size
    /// from points to page units and multiplies by scale. With PageUnit Point, PageScale 2, size
    /// 100 × 50 and scale 1, the result is 50 × 25.
    /// </summary>
    public SizeF MeasureNode(GarmenixNode node, SizeF size, float x, float y, float scale)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109490303));
        }

        // A zero or negative scale is rejected.
        if (scale <= 0f)
        {
            throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109496217));
        }

        Matrix transform = CreateBaseTransform(graphics, x, y);
        transform.Scale(scale, scale, MatrixOrder.Prepend);
        Matrix previous = graphics.Transform;
        graphics.Transform = transform;
        try
        {
            RenderNode(node);
        }
        finally
        {
            graphics.Transform = previous;
        }
        // This runs after RenderNode has restored the caller's page unit, so the conversion uses
        // that unit and not Point.
        PointF result = FromPoints(size.ToPointF(), graphics);
        return new SizeF(result.X * scale, result.Y * scale);
    }

    /// <summary>
    /// Picks the uniform scale that fits size inside width × height (converted to points) by taking
    /// the smaller axis ratio, renders at that scale and returns it. With Point units, PageScale 1,
    /// a target of 200 × 100 and size 400 × 100, the ratios are 0.5 and 1, so the scale is 0.5.
    /// </summary>
    public float FitNodeScale(GarmenixNode node, SizeF size, float x, float y, float width, float height)
    {
        if (node == null)
        {
            throw new ArgumentNullException(StringTable.DecodeString(2109490303));
        }

        if (width <= 0f)
        {
            throw new ArgumentOutOfRangeException(string.Format(StringTable.DecodeString(2109496224), width));
        }

        if (height <= 0f)
        {
            throw new ArgumentOutOfRangeException(string.Format(StringTable.DecodeString(2109496269), height));
        }

        Matrix transform = CreateBaseTransform(graphics, x, y);
        PointF target = ToPoints(new PointF(width, height), graphics);
        float scaleX = target.X / size.Width;
        float scaleY = target.Y / size.Height;
        float scale = Math.Min(scaleX, scaleY);
        transform.Scale(scale, scale, MatrixOrder.Prepend);
        Matrix previous = graphics.Transform;
        graphics.Transform = transform;
        RenderNode(node);
        graphics.Transform = previous;
        return scale;
    }

    public override void EnterGlyphs(GarmenixGlyphs glyphs)
    {
        // Fonts under 0.1 are skipped before any state is pushed, so no PopState is owed.
        if (glyphs.GetFont().GetSize() < 0.1f)
        {
            return;
        }

        PushState(glyphs);
        PointF origin = new PointF(glyphs.GetOriginX(), glyphs.GetOriginY());
        // The origin moves left by 0.168 times the font size; a size-20 font shifts it by 3.36.
        origin.X -= glyphs.GetFont().GetSize() * 0.168f;
        if ((glyphs.GetRenderMode() & GlyphRenderMode.Fill) == GlyphRenderMode.Fill && glyphs.GetFill() != null)
        {
            // Draws only when the fill is not a solid transparent brush. Any non-solid fill is
            // drawn.
            if (glyphs.GetFill().GetBrushType() != BrushKind.Solid || ((SolidFillBrush)glyphs.GetFill()).GetBrush() != RgbColor.Transparent)
            {
                Brush brush = CreateBrush(glyphs.GetFill());
                Font font = new Font(glyphs.GetFont().GetFamilyName(), glyphs.GetFont().GetSize(), GdiConversions.FromDrawingFontStyle(glyphs.GetFont().GetStyle()), GraphicsUnit.Pixel);
                graphics.DrawString(glyphs.GetText(), font, brush, origin, stringFormat);
                // The brush and font stay alive until RenderNode's final cleanup disposes them.
                disposables.Add(brush);
                disposables.Add(font);
            }
        }

        // Strokes with a width at or below 0.0001 are not drawn.
        float minStrokeWidth = 0.0001f;
        if ((glyphs.GetRenderMode() & GlyphRenderMode.Stroke) == GlyphRenderMode.Stroke && glyphs.GetText() != null && glyphs.GetStroke() != null && glyphs.GetStroke().GetBrush() != null)
        {
            if (glyphs.GetStroke().GetBrush().GetBrushType() != BrushKind.Solid || ((SolidFillBrush)glyphs.GetStroke().GetBrush()).GetBrush() != RgbColor.Transparent)
            {
                if (glyphs.GetStrokeWidth() > minStrokeWidth)
                {
                    GraphicsPath path = new GraphicsPath();
                    Font font = new Font(glyphs.GetFont().GetFamilyName(), glyphs.GetFont().GetSize(), GdiConversions.FromDrawingFontStyle(glyphs.GetFont().GetStyle()), GraphicsUnit.Pixel);
                    Figure figure = new Figure();
                    // The text's layout rectangle starts at the shifted origin and takes its size
                    // from the font's own measurement of the text.
                    System.Drawing.SizeF measured = glyphs.GetFont().MeasureString(glyphs.GetText(), false);
                    SizeF textSize = new SizeF(measured.Width, measured.Height);
                    TextShape shape = new TextShape(glyphs.GetText(), new RectangleF(origin, textSize), font, stringFormat);
                    figure.AddShape(shape);
                    path.AddFigure(figure);
                    Pen pen = DrawingConverter.ToAsposePen(glyphs.GetStroke());
                    graphics.DrawPath(pen, path);
                    disposables.Add(pen);
                    disposables.Add(font);
                    disposables.Add(path);
                }
            }
        }

        PopState(glyphs);
    }

    public override void EnterCanvas(GarmenixCanvas canvas)
    {
        PushState(canvas);
    }

    public override void LeaveCanvas(GarmenixCanvas canvas)
    {
        PopState(canvas);
    }

    /// <summary>
    /// State is pushed before the converter opens a path, so figures and segments visited next
    /// belong to that path under this transform.
    /// </summary>
    public override void EnterPath(GarmenixPath path)
    {
        PushState(path);
        pathConverter.EnterPath(path);
    }

    public override void LeavePath(GarmenixPath path)
    {
        // The converter closes the path first. The fill is drawn before the stroke, so the outline
        // lies on top, and state is popped last to mirror EnterPath.
        pathConverter.LeavePath(path);
        if (path.GetFill() != null)
        {
            Brush brush = CreateBrush(path.GetFill());
            graphics.FillPath(brush, pathConverter.GetCurrentPath());
            disposables.Add(brush);
        }

        if (path.GetStroke() != null)
        {
            Pen pen = DrawingConverter.ToAsposePen(path.GetStroke());
            graphics.DrawPath(pen, pathConverter.GetCurrentPath());
            disposables.Add(pen);
        }

        PopState(path);
    }

    public override void EnterPathFigure(GarmenixPathFigure figure)
    {
        // Figures and segments only feed the converter; drawing happens in LeavePath.
        pathConverter.EnterPathFigure(figure);
    }

    public override void LeavePathFigure(GarmenixPathFigure figure)
    {
        pathConverter.LeavePathFigure(figure);
    }

    public override void EnterPolyLineSegment(GarmenixPolyLineSegment segment)
    {
        pathConverter.EnterPolyLineSegment(segment);
    }

    public override void EnterBlock(BezierSegment2 segment)
    {
        pathConverter.EnterBlock(segment);
    }

    public override void EnterItem(RasterNode item)
    {
        // Any exception from drawing makes the renderer draw the node from
        // RasterNode.CreateFallback instead. An exception from that second draw propagates.
        try
        {
            DrawRasterNode(item);
        }
        catch
        {
            DrawRasterNode(RasterNode.CreateFallback(item));
        }
    }

    /// <summary>
    /// Copies the current matrix but converts its translation from page units into points, then
    /// prepends a translation by (x, y), also converted. With PageUnit Point and PageScale 2, x = 5
    /// becomes 10.
    /// </summary>
    private static Matrix CreateBaseTransform(Graphics graphics, float x, float y)
    {
        Matrix current = graphics.Transform;
        PointF offset = ToPoints(new PointF(current.M31, current.M32), graphics);
        float[] elements = current.Elements;
        Matrix result = new Matrix(elements[0], elements[1], elements[2], elements[3], offset.X, offset.Y);
        PointF translation = ToPoints(new PointF(x, y), graphics);
        result.Translate(translation.X, translation.Y, MatrixOrder.Prepend);
        return result;
    }

    /// <summary>
    /// Converts page-unit values to points, then multiplies by PageScale; with Point and PageScale
    /// 2, (3, 4) becomes (6, 8). Display uses the DPI unless both axes are at least 300, where 100
    /// is used instead, and Document uses 300. World and Point pass through unchanged, and any
    /// other unit throws.
    /// </summary>
    private static PointF ToPoints(PointF point, Graphics graphics)
    {
        switch (graphics.PageUnit)
        {
            case GraphicsUnit.Inch:
                point.X = (float)UnitConverter2.InchesToPoints(point.X);
                point.Y = (float)UnitConverter2.InchesToPoints(point.Y);
                break;
            case GraphicsUnit.Millimeter:
                point.X = (float)UnitConverter2.MillimetersToPoints(point.X);
                point.Y = (float)UnitConverter2.MillimetersToPoints(point.Y);
                break;
            case GraphicsUnit.Pixel:
                point.X = (float)UnitConverter2.PixelsToPoints(point.X, graphics.DpiX);
                point.Y = (float)UnitConverter2.PixelsToPoints(point.Y, graphics.DpiY);
                break;
            case GraphicsUnit.Display:
                if (graphics.DpiX >= 300f && graphics.DpiY >= 300f)
                {
                    point.X = (float)UnitConverter2.PixelsToPoints(point.X, 100d);
                    point.Y = (float)UnitConverter2.PixelsToPoints(point.Y, 100d);
                    break;
                }

                point.X = (float)UnitConverter2.PixelsToPoints(point.X, graphics.DpiX);
                point.Y = (float)UnitConverter2.PixelsToPoints(point.Y, graphics.DpiY);
                break;
            case GraphicsUnit.Document:
                point.X = (float)UnitConverter2.PixelsToPoints(point.X, 300d);
                point.Y = (float)UnitConverter2.PixelsToPoints(point.Y, 300d);
                break;
            case GraphicsUnit.World:
            case GraphicsUnit.Point:
                break;
            default:
                throw new InvalidOperationException(StringTable.DecodeString(2109496095));
        }

        return new PointF(point.X * graphics.PageScale, point.Y * graphics.PageScale);
    }

    private static PointF FromPoints(PointF point, Graphics graphics)
    {
        // Divides by the size of one page unit in points. Every branch of ToPoints is a plain
        // scale, so this division undoes it.
        PointF unit = ToPoints(new PointF(1f, 1f), graphics);
        return new PointF(point.X / unit.X, point.Y / unit.Y);
    }

    private void PushState(ClipSource source)
    {
        // Saves a new matrix built from the current elements, so the following MultiplyTransform
        // cannot change the saved copy. The node's transform is then prepended.
        if (ContentChecks.HasVisibleNode(source))
        {
            Matrix current = graphics.Transform;
            current = new Matrix(current.M11, current.M12, current.M21, current.M22, current.M31, current.M32);
            transformStack.Push(current);
            Matrix transform = DrawingConverter.ToAsposeMatrix(source.GetTransform());
            graphics.MultiplyTransform(transform, MatrixOrder.Prepend);
        }

        if (ContentChecks.HasCompositeChildren(source))
        {
            // Saves a deep clone of the clip, or null when there is none. The node's clip region
            // then either becomes the clip or is intersected into the existing one.
            clipStack.Push(graphics.Clip == null ? null : graphics.Clip.DeepClone());
            ClipRegionBuilder builder = new ClipRegionBuilder();
            source.GetClip().Accept(builder);
            if (graphics.Clip == null)
            {
                graphics.Clip = builder.GetRegion();
                return;
            }

            graphics.Clip.Intersect(builder.GetRegion());
        }
    }

    private void PopState(ClipSource source)
    {
        // Undoes PushState in reverse order, clip first and then transform, using the same two
        // checks. These checks must answer as they did at push time, or the stacks fall out of
        // step.
        if (ContentChecks.HasCompositeChildren(source))
        {
            graphics.Clip = clipStack.Pop();
        }

        if (ContentChecks.HasVisibleNode(source))
        {
            graphics.Transform = transformStack.Pop();
        }
    }

    private void DrawRasterNode(RasterNode node)
    {
        // Decodes the node's image bytes with validation skipped and the target image's buffer
        // hint. On failure the image is disposed and the exception rethrown; on success it is kept
        // for the final cleanup.
        MemoryStream stream = new MemoryStream(node.ImageData());
        LoadOptions options = new LoadOptions();
        options.SetSkipValidation(true);
        options.BufferSizeHint = graphics.Image.BufferSizeHint;
        Image image = Image.Load(stream, options);
        try
        {
        RelativeBounds crop = node.ColorProfile();
        ImageAttributes attributes = null;
        if (node.Effects() != null)
        {
            // Colors between the effects' low and high colors become the color key range.
            attributes = new ImageAttributes();
            attributes.SetColorKey(DrawingConverter.ToSolvoRixolor(node.Effects().GetLowColor()), DrawingConverter.ToSolvoRixolor(node.Effects().GetHighColor()));
        }

        GraphicsUnit unit = GraphicsUnit.Pixel;
        RectangleF sourceRect = (RectangleF)image.Bounds;
        RectangleF bounds = DrawingConverter.ToAsposeRectangleF(node.Bounds());
        // The three points are the upper-left, upper-right and lower-left corners: bounds (10, 20,
        // 100, 50) give (10, 20), (110, 20) and (10, 70).
        PointF[] points = new PointF[3];
        points[0] = bounds.Location;
        points[1] = new PointF(bounds.X + bounds.Width, bounds.Y);
        points[2] = new PointF(bounds.X, bounds.Y + bounds.Height);
        // A null or zero crop leaves the full image bounds as the source rectangle.
        if (!RelativeBounds.IsNullOrZero(crop))
        {
            sourceRect = DrawingConverter.ToAsposeRectangleF(crop.ApplyToRectangleF(RectangleExtensions.ToGdiRectangle(sourceRect)));
        }

        graphics.DrawImage(image, points, sourceRect, unit, attributes);
        }
        catch
        {
            image.Dispose();
            throw;
        }
        disposables.Add(image);
    }

    private Brush CreateBrush(BrushBase source)
    {
        Brush brush = BrushFactory.CreateBrush(source);
        // The cast requires the factory to return a TransformBrush for texture sources. Its
        // transform comes from the source's Brush() matrix.
        if (source is TextureBrushBase)
        {
            ((TransformBrush)brush).Transform = DrawingConverter.ToAsposeMatrix(((TextureBrushBase)source).Brush());
        }

        return brush;
    }
}

/// <summary>
/// Recognizes a layer resource by two big-endian 32-bit values in its first 8 bytes and builds a
/// SelectiveColorResource from the length-prefixed block after them.
/// </summary>
internal sealed class LayerResourceLoader2 : ILayerResourceLoader
{
    public LayerResourceLoader2()
    {
    }

    public bool CanLoad(StreamContainer stream, int psdVersion)
    {
        bool canLoad = false;
        byte[] header = new byte[8];
        // Reading fewer than 8 bytes means the stream is not loadable; nothing throws.
        if (stream.Read(header) == 8)
        {
            int signature = BigEndianConverter.ReadInt32(header, 0);
            int key = BigEndianConverter.ReadInt32(header, 4);
            canLoad = signature == 943868237 && key == 1936026723;
        }

        return canLoad;
    }

    public LayerResource Load(StreamContainer stream, int psdVersion)
    {
        // Load seeks to offset 8 from the stream's beginning, whatever the current position is,
        // and reads the 4-byte big-endian length there.
        stream.Seek(8L, Aspose.PSD.SeekOrigin.Begin);
        byte[] lengthBytes = PsdStringIO.ReadBytes(stream, 4L);
        int length = BigEndianConverter.ReadInt32(lengthBytes, 0);
        // A negative length or one longer than the bytes left is rejected before allocating; with
        // 100 bytes left, a length of 150 throws.
        if (length < 0 || length > stream.Length - stream.Position)
        {
            throw new ImageLoadException("The selective color resource length is out of range");
        }

        byte[] data = PsdStringIO.ReadBytes(stream, length);
        SelectiveColorResource resource = new SelectiveColorResource(data);
        return resource;
    }

    public LayerResource LoadFromBytes(byte[] data)
    {
        SelectiveColorResource resource = new SelectiveColorResource(data);
        return resource;
    }
}

/// <summary>
/// Expands 16-bit little-endian pixels that hold five bits each of red, green and blue, with the
/// top bit ignored, into four-byte RGBA output with alpha 255.
/// </summary>
internal sealed class Rgb555Decoder : PixelConverterBase
{
    public Rgb555Decoder()
    {
    }

    protected override void ConvertRow(byte[] source, int sourceOffset, int startColumn, int width, int height, byte[] destination, int destinationOffset, int destinationStride)
    {
        for (int row = 0; row < height; row++)
        {
            int rowStart = sourceOffset + rowStride * row;
            int target = row * destinationStride + destinationOffset;
            int byteOffset = 0;
            for (int column = 0; column < width; column++)
            {
                // Low byte first: the bytes 0x1F, 0x7C give 0x7C1F.
                int pixel = source[rowStart + byteOffset] | (source[rowStart + byteOffset + 1] << 8);
                // 8.2258… equals 255/31, so a 5-bit value v becomes v × 255 / 31 rounded by adding
                // 0.5 and truncating: 31 gives 255, 16 gives 132 and 0 gives 0.
                byte red = (byte)(8.225806451612904 * ((pixel & 0x7C00) >> 10) + 0.5);
                byte green = (byte)(8.225806451612904 * ((pixel & 0x03E0) >> 5) + 0.5);
                byte blue = (byte)(8.225806451612904 * (pixel & 0x001F) + 0.5);
                destination[target++] = red;
                destination[target++] = green;
                destination[target++] = blue;
                destination[target++] = 255;
                byteOffset += 2;
            }
        }
    }
}

/// <summary>
/// Wraps output streams in a PackBitsWriter and writes one named value through the resource writer.
/// </summary>
internal sealed class DeflateHandler : StreamFilter
{
    public DeflateHandler()
    {
    }

    internal override Stream Apply(Stream stream)
    {
        return new PackBitsWriter(stream);
    }

    internal override void Apply(ImageResourceWriter writer)
    {
        writer.WriteNamedValue(StringTable.DecodeString(2109724260), StringTable.DecodeString(2109724003));
    }
}

/// <summary>
/// Loads a raster through the resource host, then converts it to a PsdImage with an importer chosen
/// by its file format. The raster is disposed after import either way.
/// </summary>
internal sealed class ImageLoader : IImageLoader
{
    public ImageLoader()
    {
    }

    /// <summary>
    /// CanLoadImage probes these descriptors in this order and stops at the first one that accepts
    /// the stream.
    /// </summary>
    private static IImageLoaderDescriptor[] loaders = new IImageLoaderDescriptor[] { new PngLoaderDescriptor(), new BmpLoaderDescriptor(), new Jpeg2000LoaderDescriptor(), new JpegLoaderDescriptor(), new TiffLoaderDescriptor(), new GifImageDescriptor() };

    internal static PsdImage LoadImage(StreamContainer stream, LoadOptions options)
    {
        RasterImage image = LoadRasterImage(stream);
        // A null raster, or a format without an importer, returns null instead of throwing.
        if (image == null)
        {
            return null;
        }

        try
        {
            AbstractMarker importer = GetImporter(image.FileFormat);
            if (importer == null)
            {
                return null;
            }

            return importer.Import(image, options);
        }
        finally
        {
            image.Dispose();
        }
    }

    internal static bool CanLoadImage(StreamContainer stream, LoadOptions options)
    {
        for (int index = 0; index < loaders.Length; index++)
        {
            IImageLoaderDescriptor loader = loaders[index];
            bool canLoad = loader.CanLoad(stream, options);
            if (canLoad)
            {
                return true;
            }
        }

        return false;
    }

    private static AbstractMarker GetImporter(FileFormat format)
    {
        // Only Bmp, Gif, Jpeg, Png, Tiff and Jpeg2000 have importers; any other format returns
        // null.
        switch (format)
        {
            case FileFormat.Bmp:
                return new DefaultHandler();
            case FileFormat.Gif:
                return new AnimatedPsdImporter();
            case FileFormat.Jpeg:
                return new ReservedTypeC();
            case FileFormat.Png:
                return new PsdImageLoader();
            case FileFormat.Tiff:
                return new PsdLoader();
            case FileFormat.Jpeg2000:
                return new Jpeg2000Importer();
            default:
                return null;
        }
    }

    private static RasterImage LoadRasterImage(StreamContainer stream)
    {
        object[] arguments = new object[1];
        arguments[0] = stream;
        return (RasterImage)EmbeddedResourceHost.GetHostInstance().InvokeFunction(EmbeddedResourceHost.GetResourceStream(), "r)?Zq;c6J<", arguments);
    }

    private static void SetLoaders(IImageLoaderDescriptor[] descriptors)
    {
        object[] arguments = new object[1];
        arguments[0] = descriptors;
        EmbeddedResourceHost.GetHostInstance().InvokeAction(EmbeddedResourceHost.GetResourceStream(), "5ZC`_;c6J?", arguments);
    }

    private static void AddLoaders(IImageLoaderDescriptor[] descriptors)
    {
        object[] arguments = new object[1];
        arguments[0] = descriptors;
        EmbeddedResourceHost.GetHostInstance().InvokeAction(EmbeddedResourceHost.GetResourceStream(), "-ra2G;c6J@", arguments);
    }

    /// <summary>
    /// Same as LoadImage, so it returns null for an unrecognized raster.
    /// </summary>
    public Image Load(StreamContainer stream, LoadOptions options)
    {
        return LoadImage(stream, options);
    }
}
