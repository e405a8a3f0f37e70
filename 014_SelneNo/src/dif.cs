/*
 * Gathers several unrelated internal helpers for image and document conversion. They cover a
 * per-line cache that merges text runs and their indents, DjVu raster and tiling helpers, and a
 * renderer that places a referenced marker along a path. There is also a JPEG 2000 exporter, a
 * bit-level table parser, and an LZ-style pixel encoder that turns a pixel array into literal,
 * cache-index and copy commands and estimates their cost. Smaller types serialize two EMF+
 * records, shift or reuse ARGB pixel arrays, hold settings, and expand an overflow shorthand into
 * two properties. The types keep no shared state; the encoder's methods share only the
 * EncodingState, BlockChain and IntHashSet objects passed to them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using SelneNo;
using SelneNo.CoreExceptions.ImageFormats;
using SelneNo.FileFormats.Djvu;
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Jpeg2000;
using SelneNo.FileFormats.OpenDocument;
using SelneNo.FileFormats.OpenDocument.Objects.Graphic;
using SelneNo.ImageOptions;
using Aspose.Rendering;

/// <summary>
/// Groups text runs into one TextLayoutState per key, where the key is the value run.GetMaxLength()
/// returns. For each key it keeps running maxima of tab count, first offset and first-line indent,
/// plus an accumulated used length, as runs are added in order.
/// </summary>
[Label]
internal sealed class TextRunCache
{
    /// <summary>
    /// Passed unchanged to every TextLayoutState this cache creates.
    /// </summary>
    private int layoutValue;
    private readonly Dictionary<int, TextLayoutState> items = new Dictionary<int, TextLayoutState>();

    public TextRunCache(int layoutValue)
    {
        this.layoutValue = layoutValue;
    }

    public int EntryCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Returns zero or a negative correction taken from the first run stored under the line's key;
    /// it returns zero when no entry exists. Only italic fonts get a multiplier (1.3, times 1.05
    /// more when also bold), so bold-only or upright text returns 0. Example: italic bold gives
    /// 1.365; spacing 100 over 10 characters gives 10 * 0.365 = 3.65, truncated to 3, so the result
    /// is -3. Empty text is skipped to avoid dividing by zero.
    /// </summary>
    public int GetItalicAdjustment(TextRenderParams line)
    {
        int result = 0;
        if (items.ContainsKey(line.GetMaxLength()))
        {
            var correctionMultiplier = 1f;
            var firstWord = items[line.GetMaxLength()].GetRuns()[0];
            if (firstWord.GetFont().Italic)
            {
                correctionMultiplier = correctionMultiplier * 1.3f;
                if (firstWord.GetFont().Bold)
                    correctionMultiplier = correctionMultiplier * 1.05f;
            }
            if (correctionMultiplier > 1 && firstWord.GetText().Length > 0)
                result = result - (int)((float)firstWord.GetSpacing() / (float)firstWord.GetText().Length * (correctionMultiplier - 1));
        }
        return result;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an id with no entry throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public TextLayoutState GetEntry(int lineId)
    {
        return items[lineId];
    }

    /// <summary>
    /// Dictionary.Remove does nothing and throws nothing when the id is absent.
    /// </summary>
    public void RemoveEntry(int lineId)
    {
        items.Remove(lineId);
    }

    /// <summary>
    /// Appends a run to the state for its key, creating the state on first use. It shifts
    /// continuation runs by the previous run, clamps tab stops to padding, raises the line's
    /// maxima, and adds to the used length. Callers must add runs in reading order, because each
    /// run is positioned relative to the last one stored.
    /// </summary>
    public void AddRun(TextRenderParams run, bool isFirstInLine)
    {
        int lineId = run.GetMaxLength();
        int padding;
        // Must be computed before the entry is created below. A freshly created or run-less entry
        // makes each of the following maxima take the run's own value instead of comparing against
        // the defaults.
        bool isEmptyLine = !items.ContainsKey(lineId) || !(items[lineId].GetRuns().Count > 0);
        int tabStops;
        if (!items.ContainsKey(lineId))
        {
            items.Add(lineId, new TextLayoutState(lineId, run.GetAlignment(), layoutValue));
        }
        else if (!isFirstInLine && !isEmptyLine)
        {
            // A run that continues a non-empty line has both margins moved by the previous run's
            // GetAngle() value. A run flagged as first in its line keeps its own margins.
            List<TextRenderParams> runs = items[lineId].GetRuns();
            TextRenderParams previous = runs[runs.Count - 1];
            run.SetLeftMargin(run.GetLeftMargin() + previous.GetAngle());
            run.SetRightMargin(run.GetRightMargin() + previous.GetAngle());
        }
        tabStops = run.GetTabStops();
        padding = run.GetPadding();
        // Tab stops may not exceed padding. The run itself is also updated, so later readers of
        // the run see the clamped value. Example: tab stops 12 with padding 8 leaves both at 8.
        if (tabStops > padding)
        {
            tabStops = padding;
            run.SetTabStops(padding);
        }
        int size = run.GetEffectiveSize();
        // Keeps the largest effective size seen on the line.
        if (isEmptyLine || items[lineId].GetTabCount() < size)
        {
            items[lineId].SetTabCount(size);
        }
        // Whitespace-only runs that are not first in the line do not raise the first offset or
        // first-line indent. A first run counts even when it is blank.
        bool isBlank = string.IsNullOrEmpty(run.GetText().Trim()) && !isFirstInLine;
        if (!isBlank)
        {
            if (isEmptyLine || items[lineId].GetFirstOffset() < tabStops)
            {
                items[lineId].SetFirstOffset(tabStops);
            }
        }
        if (!isBlank)
        {
            if (isEmptyLine || items[lineId].GetFirstLineIndent() < padding)
            {
                items[lineId].SetFirstLineIndent(padding);
            }
        }
        TextLayoutState state = items[lineId];
        // Accumulates baseline plus the already shifted left margin, rounded to the nearest
        // integer with banker's rounding. For example, 10.5 adds 10.
        state.SetUsedLength(state.GetUsedLength() + (int)Math.Round(run.GetBaseline() + run.GetLeftMargin()));
        items[lineId].GetRuns().Add(run);
    }
}

[Configuration(FormatKind.Binary)]
internal abstract class StyleNode2 : DataNode
{
    private bool isVertical;
    private LayoutMode mode;

    /// <summary>
    /// Mode always starts as LayoutMode.Auto; only the vertical flag comes from the caller.
    /// </summary>
    [DefaultConstructor]
    protected StyleNode2(bool isVertical = false)
    {
        this.Mode = LayoutMode.Auto;
        this.IsVertical = isVertical;
    }

    [Serialized]
    public bool IsVertical
    {
        get
        {
            return this.isVertical;
        }
        set
        {
            this.isVertical = value;
        }
    }

    [Serialized]
    public LayoutMode Mode
    {
        get
        {
            return this.mode;
        }
        set
        {
            this.mode = value;
        }
    }

    public override DataNode AsSelf()
    {
        return this;
    }
}

internal sealed class DjvuHelpers
{
    /// <summary>
    /// Returns null instead of throwing when the runtime cannot allocate the array, so callers must
    /// check for null. A negative length still throws OverflowException, because only
    /// OutOfMemoryException is caught.
    /// </summary>
    public static T[] TryAllocate<T>(int length)
    {
        T[] result = null;
        try
        {
            result = new T[length];
        }
        catch (OutOfMemoryException)
        {
        }
        return result;
    }

    /// <summary>
    /// Rounds width * bpp up to the next multiple of 4. Example: width 5 and bpp 3 give 15, then
    /// (15 + 3) / 4 = 4, so the result is 16; width 4 and bpp 3 stay at 12.
    /// </summary>
    public static int AlignStride(int width, int bpp)
    {
        return 4 * ((width * bpp + 3) / 4);
    }

    /// <summary>
    /// XOR with 0xFFFFFF flips the low 24 bits of each value in place and leaves the top byte
    /// untouched. For ARGB data, opaque black 0xFF000000 becomes opaque white 0xFFFFFFFF.
    /// </summary>
    public static void InvertPixels(int[] pixels)
    {
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] ^= 0xFFFFFF;
        }
    }

    /// <summary>
    /// Same as CreateRasterWithSeed, with the background taken from ColorUtils.GetBlackArgb().
    /// </summary>
    public static DjvuRaster CreateRaster(DjvuPage page, int width, int height)
    {
        return CreateRasterWithSeed(page, width, height, ColorUtils.GetBlackArgb());
    }

    /// <summary>
    /// The raster receives a loader bound to the page, size and background colour, which it uses to
    /// obtain its pixels.
    /// </summary>
    public static DjvuRaster CreateRasterWithSeed(DjvuPage page, int width, int height, int backgroundColor)
    {
        DjvuPageLoader loader = new DjvuPageLoader(page, width, height, backgroundColor);
        return new DjvuRaster(width, height, loader);
    }

    /// <summary>
    /// Parses with the current culture. Every exception, including from null or out-of-range text,
    /// yields false with result 0.
    /// </summary>
    public static bool TryParseInt(string value, out int result)
    {
        try
        {
            result = int.Parse(value);
            return true;
        }
        catch
        {
            result = 0;
            return false;
        }
    }

    /// <summary>
    /// Total width must be an exact multiple of the slice width; a zero sliceWidth makes the modulo
    /// throw DivideByZeroException.
    /// </summary>
    internal static void ValidateTiling(int totalWidth, int sliceWidth)
    {
        if ((totalWidth % sliceWidth) != 0)
            throw new DjvuImageException(StringTable.GetString(1522909754));
    }

    /// <summary>
    /// After the multiple check, the rectangle's right edge must fit within one slice width. Its
    /// bottom edge is compared with the slice count, not a pixel height. Example: total 300 and
    /// slice 100 give 3 slices, so a rect with Y 1 and Height 3 throws.
    /// </summary>
    internal static void ValidateTilingBounds(int totalWidth, int sliceWidth, Rectangle rect)
    {
        ValidateTiling(totalWidth, sliceWidth);
        if ((rect.X + rect.Width) > sliceWidth)
            throw new DjvuImageException(StringTable.GetString(1522909942));
        int numberOfSlices = totalWidth / sliceWidth;
        if ((rect.Y + rect.Height) > numberOfSlices)
            throw new DjvuImageException(StringTable.GetString(1522909896));
    }
}

internal abstract class ProcessorBase2 : ITextSearcher
{
    private EntityBase context;

    public abstract int GetStart();

    public abstract string GetText();

    public abstract int GetLength();

    public abstract bool Matches(IScopedConfig config, string name);

    protected ProcessorBase2()
    {
    }

    protected EntityBase GetContext()
    {
        return this.context;
    }

    public virtual void SetContext(EntityBase value)
    {
        this.context = value;
    }

    /// <summary>
    /// Defaults to false; derived classes may override it.
    /// </summary>
    public virtual bool IsComplete()
    {
        return false;
    }
}

internal sealed class PartialArgbLoader : RectangularArrayBuffer<int[]>, IPartialArgb32PixelLoader
{
    public PartialArgbLoader(Rectangle bounds, Point offset = default(Point)) : base(bounds, offset)
    {
    }

    /// <summary>
    /// Forwards every callback unchanged to the base CopyRegion, which stores the region in this
    /// buffer.
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        CopyRegion(pixelsRectangle, pixels, start, end);
    }
}

internal sealed class LayoutCell
{
    public int row;
    public Paint paint;
    public int column;
    public int level;
    public Brush2 brush;
    public bool isFilled;
    public bool isStroked;
    public LayoutCell parent;
    public PredictorState canvas;

    /// <summary>
    /// Writes into ajsl of the model that canvas returns, indexed x first. canvas must be assigned
    /// before the call.
    /// </summary>
    public void SetGridValue(DecoderState4 value, int x, int y)
    {
        canvas.GetModel().ajsl[x, y] = value;
    }
}

internal abstract class PathRenderer3
{
    protected abstract void RenderPolyline(System.Drawing.PointF[] points, float refX, float refY, List<Transform2D> transforms, float markerWidth, float markerHeight, float angle, bool autoAngle, float scaleX, float scaleY);

    protected abstract string GetPropertyKey();

    protected PathRenderer3()
    {
    }

    /// <summary>
    /// Hook called once a path has at least two points; the default adds nothing. Overrides may
    /// append canvases and transforms through the ref lists, and each appended canvas is later
    /// passed to the renderer.
    /// </summary>
    protected virtual void ProcessPath(GarmenixCanvas canvas, System.Drawing.PointF[] points, ref List<GarmenixCanvas> canvases, ref List<Transform2D> transforms)
    {
    }

    /// <summary>
    /// Looks up the marker named by the node's reference property and reads its size, orientation,
    /// reference point and units. It then renders the marker along the path points into a new child
    /// canvas and passes every collected canvas to the renderer. It returns early, drawing nothing,
    /// when the reference is missing, is not a function reference, or names no known element.
    /// </summary>
    internal void RenderWithStyle(ConfigNode node, GarmenixPath path, GarmenixCanvas canvas, System.Drawing.SizeF size, PathConverter4 converter, UnitConverter units, IRenderer2 renderer)
    {
        string reference = node.Properties[GetPropertyKey()];
        if (reference == null)
        {
            return;
        }
        if (!converter.IsFunctionReference(reference))
        {
            return;
        }
        string id = PathConverter4.ExtractReferenceId(reference);
        if (!converter.GetPainter().ahal().ContainsKey(id))
        {
            return;
        }
        ConfigNode marker = converter.GetPainter().ahal()[id];
        // Width and height default to 3 when the marker omits them. Present values are parsed as
        // decimals with the invariant culture, so malformed text throws FormatException.
        float markerWidth = 3f;
        if (marker.Properties.ContainsKey(StringTable.GetString(1522560436)))
        {
            markerWidth = (float)decimal.Parse(marker.Properties[StringTable.GetString(1522560436)], CultureInfo.InvariantCulture);
        }
        float markerHeight = 3f;
        if (marker.Properties.ContainsKey(StringTable.GetString(1522560422)))
        {
            markerHeight = (float)decimal.Parse(marker.Properties[StringTable.GetString(1522560422)], CultureInfo.InvariantCulture);
        }
        // Stroke width defaults to 1 and scales the marker below only when the marker units equal
        // their default value.
        float strokeWidth = 1f;
        if (node.Properties.ContainsKey(StringTable.GetString(1522562977)))
        {
            strokeWidth = units.ParseLength(node.Properties[StringTable.GetString(1522562977)].ToString().Trim(), StringTable.GetString(1522910419), node);
        }
        float angle = 0f;
        bool autoAngle = false;
        // A numeric angle is used directly. Otherwise one keyword turns on automatic angles and
        // another sets a fixed 90 degrees; any other text leaves angle 0 and autoAngle false.
        if (marker.Properties.ContainsKey(StringTable.GetString(1522560403)))
        {
            string orientation = marker.Properties[StringTable.GetString(1522560403)];
            if (!CssAngleParser.TryParse(orientation, out angle))
            {
                autoAngle = orientation.Trim() == StringTable.GetString(1522926965);
                if (orientation.Trim() == StringTable.GetString(1522560390))
                {
                    angle = 90f;
                }
            }
        }
        leu markerUnits = default(leu);
        if (marker.Properties.ContainsKey(StringTable.GetString(1522560121)))
        {
            OrientationConverter.TryParse(marker.Properties[StringTable.GetString(1522560121)], out markerUnits);
        }
        List<GarmenixCanvas> canvases = new List<GarmenixCanvas>();
        List<Transform2D> transforms = new List<Transform2D>();
        // The marker canvas starts with an identity transform and is attached to the target canvas
        // even when the path yields no points, so the renderer still visits it.
        GarmenixCanvas markerCanvas = new GarmenixCanvas();
        markerCanvas.akwv(new Transform2D());
        canvases.Add(markerCanvas);
        transforms.Add(markerCanvas.akwu());
        canvas.qoz(markerCanvas);
        if (path.qov() > 0)
        {
            GraphicsPathBuilder2 builder = new GraphicsPathBuilder2();
            path.soq(builder);
            // At least two points are needed to place markers.
            if (builder.GetPath().PathPoints.Length > 1)
            {
                System.Drawing.PointF[] points = builder.GetPath().PathPoints;
                ProcessPath(canvas, points, ref canvases, ref transforms);
                float refX = 0f;
                float refY = 0f;
                if (marker.Properties.ContainsKey(StringTable.GetString(1522560107)))
                {
                    refX = converter.GetFontProvider().ParseLength(marker.Properties[StringTable.GetString(1522560107)].ToString(), StringTable.GetString(1523047070), marker);
                }
                if (marker.Properties.ContainsKey(StringTable.GetString(1522560092)))
                {
                    refY = converter.GetFontProvider().ParseLength(marker.Properties[StringTable.GetString(1522560092)].ToString(), StringTable.GetString(1523047046), marker);
                }
                System.Drawing.RectangleF viewBox = marker.Layout.dqdo;
                // A zero-sized viewBox side falls back to scale 1. Example: markerWidth 3, viewBox
                // width 10, stroke width 2 and default units give 2 * 0.3 = 0.6 on X.
                float scaleX = viewBox.Width > 0f ? markerWidth / viewBox.Width : 1f;
                float scaleY = viewBox.Height > 0f ? markerHeight / viewBox.Height : 1f;
                float scale = markerUnits.Equals(default(leu)) ? strokeWidth : 1f;
                // The reference point is negated so that it lands on each path point.
                RenderPolyline(points, -refX, -refY, transforms, markerWidth, markerHeight, angle, autoAngle, scale * scaleX, scale * scaleY);
            }
        }
        // size is passed by reference, so each canvas render can update the value the next one
        // sees.
        if (renderer != null)
        {
            int count = canvases.Count;
            for (int i = 0; i < count; i++)
            {
                renderer.RenderNodes(marker, canvases[i], System.Drawing.Size.Empty, ref size, true);
            }
        }
    }
}

internal sealed class Jpeg2000Exporter : RasterizingExporter
{
    protected override string FormatName()
    {
        return StringTable.GetString(1522906753);
    }

    /// <summary>
    /// Returning false for the generic case and true for rasters routes every save through
    /// ExportRaster.
    /// </summary>
    protected override bool CanSave(Image image, ImageOptionsBase options)
    {
        return false;
    }

    protected override bool CanSaveRaster()
    {
        return true;
    }

    protected override void ExportRaster(RenderHost.ExportContext context, RasterImage image, Stream stream, ImageOptionsBase options, Rectangle bounds)
    {
        // The cast relies on options being Jpeg2000Options, which ValidateOptions enforces.
        Jpeg2000Metadata metadata = new Jpeg2000Metadata((Jpeg2000Options)options);
        Jpeg2000Image.dnaa(image, stream, metadata, bounds);
    }

    /// <summary>
    /// Rejects options of any other type with an ArgumentException, and rejects the Jpt codec with
    /// a Jpeg2000Exception.
    /// </summary>
    protected override void ValidateOptions(Image image, Stream stream, ImageOptionsBase options, RenderHost.ExportContext context, Rectangle bounds, bool isRaster)
    {
        Jpeg2000Options jpegOptions = options as Jpeg2000Options;
        if (jpegOptions == null)
        {
            throw new ArgumentException(StringTable.GetString(1522908522), StringTable.GetString(1522905462));
        }
        if (jpegOptions.Codec == Jpeg2000Codec.Jpt)
        {
            throw new Jpeg2000Exception(StringTable.GetString(1522905467));
        }
    }
}

internal sealed class CodeTable3 : FlaggedBlock
{
    public uint blockCount;
    public CodeTable3.CodeGroup[] blocks;
    private List<CodeTable3.CodeGroup> blockList;

    /// <summary>
    /// Reads the table from the bit reader in a fixed order: a 32-bit group count, then for each
    /// group a length, an 8-bit entry count and that many entries. The base constructor runs first,
    /// so headerFlags and bitFlags are already set when they are consulted.
    /// </summary>
    public CodeTable3(BitReader4 reader) : base(reader, BlockKind.ipma)
    {
        blockCount = (uint)reader.ReadBits(32);
        blocks = new CodeGroup[(int)blockCount];
        for (int i = 0; i < blockCount; i++)
        {
            blocks[i] = new CodeGroup();
            // headerFlags below 1 selects a 16-bit length; anything else selects 32 bits.
            blocks[i].length = (uint)reader.ReadBits(headerFlags < 1 ? 16 : 32);
            blocks[i].entryCount = (byte)reader.ReadBits(8);
            blocks[i].entries = new CodeEntry[blocks[i].entryCount];
            for (int j = 0; j < blocks[i].entryCount; j++)
            {
                blocks[i].entries[j] = new CodeEntry();
                blocks[i].entries[j].isSet = reader.ReadBit();
                // Each entry is one flag bit followed by a 15-bit index when bitFlags[0] is set,
                // or a 7-bit index otherwise, so each entry takes 16 or 8 bits.
                blocks[i].entries[j].index = (ushort)reader.ReadBits(bitFlags[0] ? 15 : 7);
            }
        }
        // The list wraps a copy of the array's references, so replacing an element of one does not
        // change the other. Both still point to the same group objects.
        SetBlockList(new List<CodeGroup>(blocks));
    }

    public string GetDescription()
    {
        return string.Format(StringTable.GetString(1523032496), type, blockCount);
    }

    public List<CodeTable3.CodeGroup> BlockList()
    {
        return blockList;
    }

    public void SetBlockList(List<CodeTable3.CodeGroup> value)
    {
        blockList = value;
    }

    internal sealed class CodeGroup
    {
        public uint length;
        public byte entryCount;
        public CodeTable3.CodeEntry[] entries;

        public string GetDescription()
        {
            string text = string.Empty;
            foreach (CodeEntry entry in entries)
            {
                text = text + entry.GetDescription() + StringTable.GetString(1522931808);
            }
            // Appends a separator after every entry, then removes the last two characters to drop
            // the final separator. An empty group keeps the empty text, which avoids calling
            // Remove with a negative index.
            return string.Format(StringTable.GetString(1523032890), length, entryCount, text.Length == 0 ? text : text.Remove(text.Length - 2));
        }
    }

    internal sealed class CodeEntry
    {
        public bool isSet;
        public ushort index;

        public string GetDescription()
        {
            return string.Format(StringTable.GetString(1522931826), isSet ? 1 : 0, index);
        }
    }
}

internal struct ElementPosition
{
    private readonly DoublePoint2 element;
    private readonly Point position;

    public ElementPosition(DoublePoint2 element, Point position)
    {
        this.element = element;
        this.position = position;
    }

    public DoublePoint2 GetElement()
    {
        return element;
    }

    public Point GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Formats the position before the element, using the current culture.
    /// </summary>
    public override string ToString()
    {
        return string.Format(CultureInfo.CurrentCulture, StringTable.GetString(1522791299), GetPosition(), GetElement());
    }
}

[Configuration(FormatKind.Binary)]
internal sealed class TiffRowWriter2 : TiffDecoderBase
{
    public TiffRowWriter2(TiffOptions options, int width, int height) : base(options, width, height)
    {
    }

    [DefaultConstructor]
    private TiffRowWriter2()
    {
    }

    /// <summary>
    /// Every buffer processor the base class uses is wrapped so that row completion goes through
    /// RowWriterProcessor.
    /// </summary>
    protected override IAdvancedBufferProcessor WrapBufferProcessor(IAdvancedBufferProcessor processor)
    {
        return new RowWriterProcessor(processor, Options);
    }

    [Configuration(FormatKind.Binary)]
    private sealed class RowWriterProcessor : RowProcessorBase<IAdvancedBufferProcessor>
    {
        public RowWriterProcessor(IAdvancedBufferProcessor processor, TiffOptions options) : base(processor, options)
        {
        }

        /// <summary>
        /// Calls FinishRow on dqhu and does nothing else.
        /// </summary>
        public override void FinishRow()
        {
            dqhu.FinishRow();
        }
    }
}

internal sealed class OdPathRenderer : OdStyledObjectRenderer
{
    /// <summary>
    /// Ignores objects that are not OdPath or have no enhanced path. Otherwise it brackets the
    /// per-item handlers between cztq and cztr, then ends with czul or czuk depending on whether a
    /// handler marked the path closed.
    /// </summary>
    protected override void RenderObjectContent(OdRasterizationContext context, OdObject obj)
    {
        OdPath path = obj as OdPath;
        if (path == null)
        {
            return;
        }
        if (path.EnhancedPath == null || path.EnhancedPath.Length == 0)
        {
            return;
        }
        context.GetRasterizer().cztq();
        // The closed flag is reset before the handlers run, so one path's closing does not carry
        // over to the next.
        context.SetClosed(false);
        foreach (OdGraphicObject item in path.EnhancedPath)
        {
            OdObjectFactory.CreateHandler(item).Process(context, item);
        }
        context.GetRasterizer().cztr();
        if (context.GetClosed())
        {
            context.GetRasterizer().czul();
        }
        else
        {
            context.GetRasterizer().czuk();
        }
    }
}

[Label]
internal sealed class StreamFormatReader : ChunkReaderBase
{
    public override bool CanDecode(StreamContainer streamContainer)
    {
        return ChunkReaderBase.MatchSignature(streamContainer, 1449938035);
    }

    /// <summary>
    /// After the versioned header, reads a big-endian 32-bit child count and then each child in
    /// order. A count of zero or less yields an empty child array.
    /// </summary>
    public override WmfObjectBase Decode(StreamContainer streamContainer)
    {
        int i;
        var r = new ChildContainerRecord(ChunkReaderBase.ReadVersionedHeader(streamContainer, typeof(ChildContainerRecord), 1449938035));
        int childCount = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
        List<WmfObjectBase> children = new List<WmfObjectBase>();
        for (i = 0; i < childCount; i++)
        {
            WmfObjectBase child = LayerReader.buon(streamContainer.Stream);
            // When LayerReader.buon returns null, a big-endian 32-bit payload length is read next.
            // A ChunkItem with an empty prefix is stored in the child's place, keeping the child
            // count intact.
            if (child == null)
            {
                int payloadLength = BigEndianConverter.ReadBigEndianInt32(PsdStrings.ReadBytes(streamContainer, 4), 0);
                child = new ChunkItem(PrefixedValue.CreateEmpty(), payloadLength);
            }
            children.Add(child);
        }
        r.Children = children.ToArray();
        return r;
    }
}

[Label]
internal sealed partial class TextEntity : NamedEntityBase
{
    /// <summary>
    /// Sets the object type, then creates the inner string attribute holding the name from the
    /// string table. GetText and SetText both go through that attribute.
    /// </summary>
    public TextEntity()
    {
        string name = StringTable.GetString(1522674899);
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDBDICTIONARYWDFLT);
        inner = (CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad340, this, name);
    }

    public string GetText()
    {
        return inner.GetValue52();
    }

    public void SetText(string value)
    {
        inner.SetValue(value);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity81(this);
    }
}

[Label]
internal sealed class ProxyObjectFactory : IPageSource
{
    /// <summary>
    /// Returns a new instance on every call; nothing is cached.
    /// </summary>
    public CadEntity8 GetPage()
    {
        return new ArrowElement();
    }
}

[Label]
internal sealed class GobObjectFactory : IPageSource
{
    public CadEntity8 GetPage()
    {
        return new CadRenderSettingsObject();
    }
}

internal struct BytePair3
{
    public byte low;
    public byte high;

    public BytePair3(byte low, byte high)
    {
        this.low = low;
        this.high = high;
    }
}

internal sealed class LzEncoder : JpegEncoderBase
{
    /// <summary>
    /// Greedy match search with optional one-step lookahead over the pixel array. It emits literal
    /// and copy commands into chain and calls Output.crqn on the positions it passes. It always
    /// returns true.
    /// </summary>
    protected override bool TryEncodeBlockRow(JpegEncoderBase.EncodingState state, int cacheBits, bool fast, BlockChain chain)
    {
        int[] pixels = state.SpectralTable;
        int position, offset, length;
        IntHashSet cache;
        int distance, literalBudget, maxLength;
        bool useCache = cacheBits > 0;
        int headerSize = EstimateHeaderSize(state.Quality, fast);
        int scale = ClampScale(state.Quality, state.Width);
        // Counts down on each literal and is reset to 8 after any match. Once it reaches zero,
        // every literal step emits two pixels until the next match.
        literalBudget = 32;
        cache = useCache ? new IntHashSet(cacheBits) : new IntHashSet(0);
        chain.Reset();
        state.Output.crqp();
        position = 0;
        while (position < state.blsi - 2)
        {
            distance = 0;
            length = 0;
            maxLength = ClampLimit(state.blsi - position);
            state.Output.crqj(position, pixels, maxLength, scale, headerSize, out distance, out length);
            // A match is accepted when it is longer than 2, or exactly 2 with a distance of at
            // most 512.
            if (length > 2 || length == 2 && distance <= 512)
            {
                literalBudget = 8;
                state.Output.crqn(pixels, position);
                // In non-fast mode, a match shorter than a quarter of maxLength is compared with
                // the match starting one pixel later. Example: a length of 3 is replaced when the
                // next length is 5, since 5 > 3 + 1. The current pixel is then emitted as a
                // literal first.
                if (length < maxLength >> 2 && !fast)
                {
                    int nextDistance = 0;
                    int nextLength = 0;
                    state.Output.crqj(position + 1, pixels, maxLength - 1, scale, headerSize, out nextDistance, out nextLength);
                    if (nextLength > length + 1)
                    {
                        chain.WriteValue(pixels[position], useCache, cache);
                        position++;
                        length = nextLength;
                        distance = nextDistance;
                    }
                }
                chain.AddItem(new OperandValue(distance, (short)length));
                if (useCache)
                {
                    for (offset = 0; offset < length; offset++)
                    {
                        cache.Add(pixels[position + offset]);
                    }
                }
                // Distances 1, 2 and state.Width skip the inner calls.
                if (distance >= 3 && distance != state.Width)
                {
                    int end = length < state.blsi - 1 - position ? length : state.blsi - 1 - position;
                    offset = 2;
                    // Inside the copy, crqn is called on every second position while more than
                    // eight remain, then on each of the rest. end is capped so that the last pixel
                    // is never passed.
                    for (; offset < end - 8; offset += 2)
                    {
                        state.Output.crqn(pixels, position + offset);
                    }
                    for (; offset < end; offset++)
                    {
                        state.Output.crqn(pixels, position + offset);
                    }
                }
                position += length;
            }
            else
            {
                chain.WriteValue(pixels[position], useCache, cache);
                state.Output.crqn(pixels, position);
                position++;
                literalBudget--;
                if (literalBudget <= 0)
                {
                    chain.WriteValue(pixels[position], useCache, cache);
                    state.Output.crqn(pixels, position);
                    position++;
                }
            }
        }
        // The main loop stops two pixels short of state.blsi, so the remaining pixels are written
        // as literals.
        for (; position < state.blsi; position++)
        {
            chain.WriteValue(pixels[position], useCache, cache);
        }
        if (useCache)
        {
            cache.Reset();
        }
        return true;
    }

    /// <summary>
    /// Encodes runs as copies from the pixel to the left (distance 1) or from the pixel one row
    /// above (distance state.Width). Runs shorter than 4 are emitted as literals. The first pixel
    /// is always a literal, because it has no neighbour.
    /// </summary>
    protected override bool TryEncodeColumns(JpegEncoderBase.EncodingState state, BlockChain chain)
    {
        int[] pixels = state.SpectralTable;
        int position, verticalLength;
        bool useCache = state.GetPosition() > 0;
        IntHashSet cache = new IntHashSet(state.GetPosition());
        chain.Reset();
        chain.WriteValue(pixels[0], useCache, cache);
        position = 1;
        while (position < state.blsi)
        {
            int maxLength = ClampLimit(state.blsi - position);
            int minLength = 4;
            int horizontalLength = MatchLength(pixels, position, pixels, position - 1, 0, maxLength);
            // Pixels in the first row have no row above, so their vertical length is 0.
            verticalLength = position < state.Width ? 0 : MatchLength(pixels, position, pixels, position - state.Width, 0, maxLength);
            // Ties favour the horizontal copy. Only vertical copies add their pixels to the cache
            // here.
            if (horizontalLength >= verticalLength && horizontalLength >= minLength)
            {
                chain.AddItem(new OperandValue(1, (short)horizontalLength));
                position += horizontalLength;
            }
            else if (verticalLength >= minLength)
            {
                chain.AddItem(new OperandValue(state.Width, (short)verticalLength));
                if (useCache)
                {
                    for (int i = 0; i < verticalLength; i++)
                    {
                        cache.Add(pixels[position + i]);
                    }
                }
                position += verticalLength;
            }
            else
            {
                chain.WriteValue(pixels[position], useCache, cache);
                position++;
            }
        }
        if (useCache)
        {
            cache.Reset();
        }
        return true;
    }

    /// <summary>
    /// Replays the chain into histograms and returns their estimated cost plus 4 per cache bit, so
    /// larger caches must save enough to justify themselves. With the cache enabled, literals that
    /// hit the cache are counted as cache indices instead of colour bytes.
    /// </summary>
    protected override double MeasureCost(JpegEncoderBase.EncodingState state, int cacheBits, BlockChain chain)
    {
        int[] pixels = state.SpectralTable;
        bool useCache = cacheBits > 0;
        ChainedListCursor cursor = new ChainedListCursor(chain);
        HistogramSet2 histogram = new HistogramSet2(cacheBits);
        IntHashSet cache = useCache ? new IntHashSet(cacheBits) : new IntHashSet(0);
        if (!useCache)
        {
            while (cursor.MoveNext())
            {
                histogram.RecordCommand(cursor.GetCurrent());
                cursor.Advance();
            }
        }
        else
        {
            int position = 0;
            while (cursor.MoveNext())
            {
                OperandValue value = cursor.GetCurrent();
                if (value.IsKindZero())
                {
                    int pixel = pixels[position++];
                    long slot = cache.ComputeIndex(pixel);
                    if (cache.GetSlot(slot) == pixel)
                    {
                        // Cache hits are counted in the command histogram after the 280 slots that
                        // precede the cache-index range.
                        histogram.GetCommandCounts()[280L + slot]++;
                    }
                    else
                    {
                        cache.SetSlot(slot, pixel);
                        // A miss spreads the pixel's bytes over four histograms. Example:
                        // 0xAABBCCDD counts 0xDD in literal 0, 0xCC in the command histogram, 0xBB
                        // in literal 2 and 0xAA in literal 3.
                        histogram.GetLiteral0Counts()[pixel & 255]++;
                        histogram.GetCommandCounts()[pixel >> 8 & 255]++;
                        histogram.GetLiteral2Counts()[pixel >> 16 & 255]++;
                        histogram.GetLiteral3Counts()[(byte)(pixel >> 24)]++;
                    }
                }
                else
                {
                    // A copy counts its length code at 256 + code and its distance code
                    // separately. The copied pixels are then fed to the cache so that later
                    // literals see the same cache contents the decoder would.
                    int copyLength = value.GetExtraShort();
                    int code, extraBits;
                    IndexTables.GetIndexPair(copyLength, out code, out extraBits);
                    histogram.GetCommandCounts()[256 + code]++;
                    IndexTables.GetIndexPair(value.GetStoredValue(), out code, out extraBits);
                    histogram.GetDistanceCounts()[code]++;
                    do
                    {
                        cache.Add(pixels[position++]);
                    }
                    while (--copyLength != 0);
                }
                cursor.Advance();
            }
        }
        return histogram.EstimateTotalCost() + 4d * cacheBits;
    }

    /// <summary>
    /// Second pass over an existing chain that rewrites literals already present in the cache as
    /// cache-index commands. New literals are added to the cache, and copies feed their pixels in,
    /// keeping the cache in step with the decoded order.
    /// </summary>
    protected override bool TryEncodeSecondary(JpegEncoderBase.EncodingState state, BlockChain chain)
    {
        int[] pixels = state.SpectralTable;
        int position = 0;
        IntHashSet cache = new IntHashSet(state.GetPosition());
        ChainedListCursor cursor = new ChainedListCursor(chain);
        while (cursor.MoveNext())
        {
            OperandValue value = cursor.GetCurrent();
            if (value.IsKindZero())
            {
                int pixel = value.GetValue();
                if (cache.Contains(pixel))
                {
                    int index = (int)cache.ComputeIndex(pixel);
                    cursor.SetCurrent(new OperandValue(index));
                }
                else
                {
                    cache.Add(pixel);
                }
                position++;
            }
            else
            {
                for (int i = 0; i < value.GetExtraShort(); i++)
                {
                    cache.Add(pixels[position++]);
                }
            }
            cursor.Advance();
        }
        cache.Reset();
        return true;
    }

    /// <summary>
    /// Rebuilds the chain from a list of step lengths, taken from lengths[start] to lengths[start +
    /// count - 1]. A length of 1 is a literal or cache index; any other length becomes a copy whose
    /// distance Output.crql supplies. It always returns true.
    /// </summary>
    private bool EncodeWithLengths(JpegEncoderBase.EncodingState state, short[] lengths, int start, int count, BlockChain chain)
    {
        int[] pixels = state.SpectralTable;
        int position = 0;
        int i, length;
        IntHashSet cache = null;
        bool useCache = state.GetPosition() > 0;
        int scale = ClampScale(state.Quality, state.Width);
        if (useCache)
        {
            cache = new IntHashSet(state.GetPosition());
        }
        chain.Reset();
        state.Output.crqp();
        for (int index = 0; index < count; index++)
        {
            int distance = 0;
            length = lengths[start + index];
            if (length != 1)
            {
                state.Output.crql(position, pixels, length, scale, out distance);
                chain.AddItem(new OperandValue(distance, (short)length));
                if (useCache)
                {
                    for (i = 0; i < length; i++)
                    {
                        cache.Add(pixels[position + i]);
                    }
                }
                int end = length < state.blsi - 1 - position ? length : state.blsi - 1 - position;
                for (i = 0; i < end; i++)
                {
                    state.Output.crqn(pixels, position + i);
                }
                position += length;
            }
            else
            {
                OperandValue value;
                // When the cache holds the pixel, its cache index replaces the colour. Otherwise
                // the colour is written and added to the cache.
                if (useCache && cache.Contains(pixels[position]))
                {
                    value = new OperandValue((int)cache.ComputeIndex(pixels[position]));
                }
                else
                {
                    if (useCache)
                    {
                        cache.Add(pixels[position]);
                    }
                    value = new OperandValue((long)pixels[position]);
                }
                chain.AddItem(value);
                // The last pixel is not passed to crqn.
                if (position + 1 < state.blsi)
                {
                    state.Output.crqn(pixels, position);
                }
                position++;
            }
        }
        return true;
    }

    /// <summary>
    /// Counts equal elements from the two offsets up to maxLength, returning 0 when the elements at
    /// start differ. With secondOffset one less than firstOffset in the same array, this measures a
    /// run of identical pixels.
    /// </summary>
    private int MatchLength(int[] first, int firstOffset, int[] second, int secondOffset, int start, int maxLength)
    {
        if (first[firstOffset + start] != second[secondOffset + start])
        {
            return 0;
        }
        int length = 0;
        while (length < maxLength && first[firstOffset + length] == second[secondOffset + length])
        {
            length++;
        }
        return length;
    }

    /// <summary>
    /// Walks step lengths backward from end - 1, jumping back by each step, and rewrites them
    /// forward into the tail of the same array. Example: end 5 with path[4] = 2, path[2] = 1 and
    /// path[1] = 2 yields start 2, count 3 and the steps 2, 1, 2. The write index stays above the
    /// read index, so unread steps are not overwritten.
    /// </summary>
    private void TraceBackPath(short[] path, int end, out int start, out int count)
    {
        int writeIndex = end;
        int readIndex = end - 1;
        while (readIndex >= 0)
        {
            short step = path[readIndex];
            writeIndex--;
            path[writeIndex] = step;
            readIndex -= step;
        }
        start = writeIndex;
        count = end - writeIndex;
    }
}

[Label]
internal sealed class ChannelSettings
{
    private CodePage2 secondary;
    private CodePage2 primary;
    private CharsetId overlay;
    /// <summary>
    /// Starts enabled; the code pages and overlay stay at their defaults until set.
    /// </summary>
    private bool enabled = true;

    public CodePage2 GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(CodePage2 value)
    {
        this.primary = value;
    }

    public CharsetId GetOverlay()
    {
        return this.overlay;
    }

    public void SetOverlay(CharsetId value)
    {
        this.overlay = value;
    }

    public CodePage2 GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(CodePage2 value)
    {
        this.secondary = value;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }
}

internal sealed class PixelOffsetModeHandler : EmfPlusRecordSerializer
{
    /// <summary>
    /// The pixel offset mode record reads no payload bytes here; the incoming record is replaced by
    /// its typed wrapper.
    /// </summary>
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState ctx)
    {
        EmfPlusSetPixelOffsetMode newRecord = new EmfPlusSetPixelOffsetMode(record);
        record = newRecord;
        return true;
    }

    /// <summary>
    /// Writes nothing for this record type.
    /// </summary>
    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext ctx)
    {
    }
}

internal sealed class RenderingOriginHandler : EmfPlusRecordSerializer
{
    public override bool ReadRecord(ref EmfPlusRecord record, BinaryReader reader, EmfPlusObjectState ctx)
    {
        EmfPlusSetRenderingOrigin newRecord = new EmfPlusSetRenderingOrigin(record);
        // X and Y are read as little-endian 32-bit integers, in the same order InitializeWrite
        // writes them.
        newRecord.X = reader.ReadInt32();
        newRecord.Y = reader.ReadInt32();
        record = newRecord;
        return true;
    }

    public override void InitializeWrite(EmfPlusRecord record, BinaryWriter writer, RecordWriteContext ctx)
    {
        // record must be an EmfPlusSetRenderingOrigin; any other type yields null and throws on
        // the first write.
        EmfPlusSetRenderingOrigin r = record as EmfPlusSetRenderingOrigin;
        writer.Write(r.X);
        writer.Write(r.Y);
    }
}

internal sealed class TileLayout
{
    private int width;
    private int height;
    private CodecState3[] primary;
    private CodecState3[] secondary;
    /// <summary>
    /// Starts enabled, with both arrays null until set. The getters return the stored arrays
    /// themselves, not copies.
    /// </summary>
    private bool enabled = true;

    public int GetWidth()
    {
        return this.width;
    }

    public void SetWidth(int value)
    {
        this.width = value;
    }

    public int GetHeight()
    {
        return this.height;
    }

    public void SetHeight(int value)
    {
        this.height = value;
    }

    public CodecState3[] GetPrimary()
    {
        return this.primary;
    }

    public void SetPrimary(CodecState3[] value)
    {
        this.primary = value;
    }

    public CodecState3[] GetSecondary()
    {
        return this.secondary;
    }

    public void SetSecondary(CodecState3[] value)
    {
        this.secondary = value;
    }

    public bool GetEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool value)
    {
        this.enabled = value;
    }
}

[Label]
internal sealed class OffsetPixelLoader2 : IPartialArgb32PixelLoader
{
    private readonly Point offset;

    public OffsetPixelLoader2(Point offset)
    {
        this.offset = offset;
    }

    /// <summary>
    /// Moves every pixel by offset within a row-major buffer whose row width is
    /// pixelsRectangle.Width, then writes the result back into pixels. Pixels pushed outside the
    /// buffer or across a row edge are dropped, and vacated slots become 0.
    /// </summary>
    public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
    {
        int[] shifted = new int[pixels.Length];
        int length = pixels.Length;
        // Converts the 2D offset into one index shift. Example: width 4 and offset (1, 1) give a
        // shift of 5, so index 0 moves to 5.
        int shift = offset.X + offset.Y * pixelsRectangle.Width;
        for (int i = 0; i < length; i++)
        {
            int target = i + shift;
            if (target >= 0 && target < length)
            {
                // Rejects moves that would wrap into the next row. With width 4 and offset X 1,
                // column 3 would become 4 and is dropped.
                int column = i % pixelsRectangle.Width + offset.X;
                if (column >= 0 && column < pixelsRectangle.Width)
                {
                    shifted[target] = pixels[i];
                }
            }
        }
        // The byte count is the pixel count times 4, the size of an int.
        Buffer.BlockCopy(shifted, 0, pixels, 0, pixels.Length * 4);
    }
}

internal sealed class ReusableBuffer<T>
{
    public readonly PagedArray<T> source;
    private T[] buffer;

    public ReusableBuffer(PagedArray<T> source)
    {
        this.source = source;
    }

    /// <summary>
    /// Obtains the array from the source once, then clears and returns that same array on every
    /// later call. A previously returned array is therefore zeroed and shared, so callers must
    /// finish with it before calling again.
    /// </summary>
    public T[] GetBuffer()
    {
        if (this.buffer == null)
        {
            this.buffer = this.source.ccro.cfgl();
        }
        else
        {
            Array.Clear(this.buffer, 0, this.buffer.Length);
        }
        return this.buffer;
    }
}

internal sealed class OverflowOperation : ParameterWriterBase
{
    public override string GetName()
    {
        return StringTable.GetString(1522936799);
    }

    public override CssProperty2 GetBreakKind()
    {
        return CssProperty2.Overflow;
    }

    public override bool IsInherited()
    {
        return false;
    }

    /// <summary>
    /// Accepts one or two values and writes the first under one property name and the second under
    /// another. A single value is duplicated into both, and more than two values throw the
    /// exception built from the third.
    /// </summary>
    public override void CollectBorderRules(StyleResolver resolver, IWriter writer, INodeTree value, bool important)
    {
        IList<INodeTree> values = OperandBase.DetachChain(value);
        if (values.Count > 2)
            throw CreateKeyword(values[2]);
        if (values.Count == 1)
            values.Add(values[0]);
        writer.Write(StringTable.GetString(1522946978), values[0], important);
        writer.Write(StringTable.GetString(1522946973), values[1], important);
    }
}
