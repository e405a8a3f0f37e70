/*
 * Groups several internal helpers used by the imaging and file-format code. ShapeBase keeps a
 * kernel matrix with a lazily cached sum, and its factory methods choose a concrete shape from a
 * kind value or from the runtime type of its options. RangeCoder packs bits, most significant
 * first, into a byte list, and any byte following a 0xFF byte carries only seven data bits.
 * EventedList manages a child list plus one deferred entry whose offset changes go to a supplied
 * handler. TiffDecoderBase picks a raster reader from the tiling and planar layout, and
 * LookupDecoder maps decompressed indexes through a palette; the remaining types are simple
 * holders.
 */
using System;
using System.Collections.Generic;
using ZenviNor;
using ZenviNor.FileFormats.Tiff.Enums;
using ZenviNor.FileFormats.Tiff.FileManagement;

/// <summary>
/// Base for matrix-driven shapes. Subclasses set the matrix, scale and state through the protected
/// accessors, and the public size and sum queries read them back.
/// </summary>
internal abstract class ShapeBase : DisposableObject, IDataHolder
{
    protected readonly IDrawOptions drawOptions;

    /// <summary>
    /// Cached sum of all matrix values.
    /// </summary>
    private int sum;

    private CacheNode data;

    private Rectangle bounds;

    private double scale;

    private int[,] matrix;

    private BoundsBuffer state;

    protected ShapeBase(IDrawOptions options)
    {
        drawOptions = options;
    }

    /// <summary>
    /// Falls back to CacheNode.Root when no node has been stored, so an unset field yields that
    /// node rather than null.
    /// </summary>
    public CacheNode GetData()
    {
        CacheNode value = data;
        if (value == null)
        {
            return CacheNode.Root;
        }

        return value;
    }

    public void SetData(CacheNode value)
    {
        data = value;
    }

    public Rectangle GetBounds()
    {
        return bounds;
    }

    public void SetBounds(Rectangle value)
    {
        bounds = value;
    }

    /// <summary>
    /// Gets the sum of all values in the matrix.
    /// </summary>
    /// <returns>Sum of the matrix values.</returns>
    public int GetSum()
    {
        // Zero doubles as the not-yet-computed marker, so a matrix whose values total zero is
        // summed again on every call. A nonzero total is returned from the field without rereading
        // the matrix. Example: a 3x3 matrix of ones gives 9 on the first call and 9 from the cache
        // afterwards.
        if (sum == 0)
        {
            if (GetMatrix() == null)
            {
                throw new ArgumentException(ResourceStrings2.GetString(-923425387));
            }
            for (int row = 0; row < GetMatrix().GetLength(0); row++)
            {
                for (int column = 0; column < GetMatrix().GetLength(1); column++)
                {
                    sum += GetMatrix()[row, column];
                }
            }
        }
        return sum;
    }

    /// <summary>
    /// Gets the number of matrix rows.
    /// </summary>
    public int GetRows()
    {
        if (GetMatrix() == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923425387));
        }

        return GetMatrix().GetLength(0);
    }

    /// <summary>
    /// Gets the number of matrix columns.
    /// </summary>
    public int GetColumns()
    {
        if (GetMatrix() == null)
        {
            throw new ArgumentException(ResourceStrings2.GetString(-923425387));
        }

        return GetMatrix().GetLength(1);
    }

    protected double GetScale()
    {
        return scale;
    }

    protected void SetScale(double value)
    {
        scale = value;
    }

    /// <summary>Gets a two dimensional array.</summary>
    protected int[,] GetMatrix()
    {
        return matrix;
    }

    /// <summary>Sets a two dimensional array.</summary>
    protected void SetMatrix(int[,] value)
    {
        matrix = value;
    }

    protected BoundsBuffer GetState()
    {
        return state;
    }

    protected void SetState(BoundsBuffer value)
    {
        state = value;
    }

    /// <summary>
    /// Maps a kind to a shape built without options. thpa yields null instead of an instance, and
    /// any other unlisted value throws ArgumentException.
    /// </summary>
    public static ShapeBase Create(bul kind)
    {
        switch (kind)
        {
            case bul.thpb:
                return new pvs();
            case bul.thpd:
                return new mit();
            case bul.thpa:
                return null;
            default:
                throw new ArgumentException(ResourceStrings2.GetString(-923425423));
        }
    }

    /// <summary>
    /// Tests the options' runtime type in a fixed order and returns the first match, so options
    /// matching several of these types take the earliest branch. The first two shapes are built
    /// without the options and the others receive them; unmatched types throw ArgumentException.
    /// </summary>
    public static ShapeBase Create(IDrawOptions options)
    {
        if (options is ify)
        {
            return new pvs();
        }
        if (options is abdv)
        {
            return new mit();
        }
        if (options is StoredValueHolder)
        {
            return new ByteSelector(options);
        }
        if (options is IntDoublePair)
        {
            return new ConvolutionFilter(options);
        }
        if (options is GradientSettings)
        {
            return new ConvolutionKernelBuilder(options);
        }
        if (options is IndexedWeight)
        {
            return new GaussianKernelProvider(options);
        }
        if (options is DimensionPair2)
        {
            return new SharpenKernel(options);
        }
        if (options is RenderOptions5)
        {
            return new BilateralFilter(options);
        }
        throw new ArgumentException(ResourceStrings2.GetString(-923425459));
    }

    /// <summary>
    /// Checks if the matrix contains only the values 0 and 1.
    /// </summary>
    /// <returns>True if the matrix contains zeros and ones only and at least one 1; False otherwise.</returns>
    protected bool IsBinary()
    {
        // Starts false, so an empty or all-zero matrix reports false. Zeros are skipped, a 1 sets
        // the result to true, and any other nonzero value returns false at once. Example: {0,1,0}
        // gives true, while {0,2,1} stops at 2 with false. The matrix must be non-null, since no
        // check is made here as GetRows does.
        var result = false;
        for (var i = 0; i < GetMatrix().GetLength(0); i++)
        {
            for (var j = 0; j < GetMatrix().GetLength(1); j++)
            {
                if (GetMatrix()[i, j] != 0)
                {
                    result = GetMatrix()[i, j] == 1;
                    if (!result)
                        return false;
                }
            }
        }

        return result;
    }
}

/// <summary>
/// Plain holder of a child array and a header; the setters store the references given, with no
/// checks.
/// </summary>
internal sealed class NodeGroup : JpegSettings
{
    private PngHeader3[] children;

    private EncodeMode2 header;

    public PngHeader3[] GetChildren()
    {
        return children;
    }

    public void SetChildren(PngHeader3[] value)
    {
        children = value;
    }

    public EncodeMode2 GetHeader()
    {
        return header;
    }

    public void SetHeader(EncodeMode2 value)
    {
        header = value;
    }
}

/// <summary>
/// Child collection whose nodes get this list as their parent only when read through the indexer,
/// while nodes placed into it have their parent cleared. It also holds one lazily read entry for
/// extended data.
/// </summary>
internal sealed class EventedList : VisitableNode3, IElementCollection
{
    private readonly Dictionary<string, DeferredObject> entries;

    private readonly IList<NodeBase5> children;

    public EventedList(System.IO.BinaryReader reader, IList<NodeBase5> children, ObjectSerializer6.OffsetSetHandler handler)
    {
        // One context is shared by every binding, so all entries report to the same handler.
        var context = new EventedList.HandlerContext();
        context.handler = handler;
        entries = new Dictionary<string, DeferredObject>
        {
            {
                ResourceStrings2.GetString(-923341776), new DeferredObject(reader)
            }
        };
        // Each entry gets its own binding that captures its key, so an offset change on that
        // entry's deferred object calls the handler with the key and the new offset.
        using (var enumerator = entries.GetEnumerator())
        {
            while (enumerator.MoveNext())
            {
                var binding = new EventedList.EntryBinding();
                binding.context = context;
                binding.entry = enumerator.Current;
                binding.entry.Value.SetOffsetChangedHandler(new ValueHandler2<long>(binding.OnChanged));
            }
        }

        this.children = children;
    }

    public override KeyValueList GetExtendedData()
    {
        // Reads the single deferred entry and casts the returned object; the cast throws
        // InvalidCastException if that object is not a KeyValueList.
        return (KeyValueList)entries[ResourceStrings2.GetString(-923341776)].Read();
    }

    public override int ChildCount()
    {
        return children.Count;
    }

    public override NodeBase5 this[int index]
    {
        get
        {
            // The parent link is set on every read, not when the item is stored.
            var item = children[index];
            item.SetParent(this);
            return item;
        }

        set
        {
            var item = value;
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            item.SetParent(null);
            children[index] = item;
        }
    }

    public override void __n92645521eb76b58debeb6fd6(int index, NodeBase5 item)
    {
        item.SetParent(null);
        children.Insert(index, item);
    }

    public override int AddChild(NodeBase5 item)
    {
        item.SetParent(null);
        children.Add(item);
        // Returns the index of the item just appended, which is the last position in the list.
        return ChildCount() - 1;
    }

    public override void __nb7ba050ac8ddfadef18a7282(NodeBase5 item)
    {
        children.Remove(item);
    }

    public override void ClearChildren()
    {
        children.Clear();
    }

    public void SetTypedValue(string key, long offset, Type type)
    {
        // Uses the dictionary indexer, so any key other than the one added in the constructor
        // throws KeyNotFoundException.
        entries[key].Initialize(offset, type);
    }

    private sealed class EntryBinding
    {
        public KeyValuePair<string, DeferredObject> entry;
        public EventedList.HandlerContext context;

        internal void OnChanged(long value)
        {
            context.handler.Invoke(entry.Key, value);
        }
    }

    private sealed class HandlerContext
    {
        public ObjectSerializer6.OffsetSetHandler handler;
    }
}

/// <summary>
/// Accumulates bits into the low byte of code. Range counts the free bit positions left in that
/// byte, and offset is the next write index in output, bounded by length.
/// </summary>
internal sealed class RangeCoder
{
    private int position;

    private int length;

    private int offset;

    private uint code;

    private uint range;

    private IList<byte> output;

    public int GetPosition()
    {
        return position;
    }

    public void SetPosition(int value)
    {
        position = value;
    }

    public int GetLength()
    {
        return length;
    }

    public void SetLength(int value)
    {
        length = value;
    }

    public int GetOffset()
    {
        return offset;
    }

    public void SetOffset(int value)
    {
        offset = value;
    }

    public uint GetCode()
    {
        return code;
    }

    public void SetCode(uint value)
    {
        code = value;
    }

    public uint GetRange()
    {
        return range;
    }

    public void SetRange(uint value)
    {
        range = value;
    }

    public IList<byte> GetOutput()
    {
        return output;
    }

    public void SetOutput(IList<byte> value)
    {
        output = value;
    }

    public static void Init(RangeCoder coder, IList<byte> buffer, int start, int count)
    {
        coder.SetPosition(start);
        // Length is stored as the last index of the window, and writes stop once offset reaches
        // it. Example: start 10 and count 4 give length 13, allowing indexes 10 to 12.
        coder.SetLength(start + count - 1);
        coder.SetOffset(start);
        coder.SetOutput(buffer);
        coder.SetCode(0u);
        // Eight free positions mean the first byte takes a full eight bits.
        coder.SetRange(8u);
    }

    public static void EncodeDirectBits(RangeCoder coder, int value, int bitCount)
    {
        // Emits the low bitCount bits of value, most significant first. Example: value 5 with
        // bitCount 3 writes 1, 0, 1; a bitCount of zero or less writes nothing.
        for (int i = bitCount - 1; i < bitCount && i >= 0; i--)
        {
            WriteBit(coder, value >> i & 1);
        }
    }

    public static bool IsEndMarker(RangeCoder coder)
    {
        // Flushes the partial byte. WriteByte resets range itself, setting it to 7 only when the
        // byte just written was 0xFF.
        coder.SetRange(0u);
        if (!WriteByte(coder))
        {
            return false;
        }

        // A final byte other than 0xFF needs nothing more, so true is returned.
        if (coder.GetRange() != 7u)
        {
            return true;
        }

        // After a final 0xFF, one more byte is flushed. Its low byte was cleared by the previous
        // shift, so a zero byte is written; false means the output window was full.
        coder.SetRange(0u);
        if (!WriteByte(coder))
        {
            return false;
        }

        return true;
    }

    public static int GetBytesWritten(RangeCoder coder)
    {
        // Counts bytes written since Init, because offset only moves forward from the start
        // position.
        return coder.GetOffset() - coder.GetPosition();
    }

    private static void WriteBit(RangeCoder coder, int bit)
    {
        // A full byte is flushed lazily, just before the next bit needs space, so the last partial
        // byte stays in code until IsEndMarker flushes it.
        if (coder.GetRange() == 0u)
        {
            WriteByte(coder);
        }

        uint current = coder.GetRange();
        coder.SetRange(current - 1u);
        // The bit goes to the position given by the decremented range. Example: with range 8 the
        // bit lands in bit 7, and with range 7 after a 0xFF byte the first bit lands in bit 6,
        // leaving bit 7 zero.
        coder.SetCode(coder.GetCode() | (uint)(bit << (int)coder.GetRange()));
    }

    private static bool WriteByte(RangeCoder coder)
    {
        // Moves the filled low byte into the high byte and clears the low byte; the mask keeps
        // code within 16 bits.
        coder.SetCode(coder.GetCode() << 8 & 65535u);
        // When the byte about to be written is 0xFF, the next byte gets only seven data bits, so
        // its top bit is always zero.
        coder.SetRange((uint)(coder.GetCode() == 65280u ? 7 : 8));
        // Code and range are updated even when the window is full and the byte is not stored.
        if (coder.GetOffset() >= coder.GetLength())
        {
            return false;
        }

        IList<byte> buffer = coder.GetOutput();
        int index = coder.GetOffset();
        coder.SetOffset(index + 1);
        buffer[index] = (byte)(coder.GetCode() >> 8);
        return true;
    }
}

internal sealed class StreamHandlerBridge : ComponentBase2
{
    private TextSetting input;

    private SelectionState output;

    public TextSetting GetInput()
    {
        return input;
    }

    public void SetInput(TextSetting value)
    {
        input = value;
    }

    public SelectionState GetOutput()
    {
        return output;
    }

    public void SetOutput(SelectionState value)
    {
        output = value;
    }

    private object GetInputObject()
    {
        return GetInput();
    }

    /// <summary>
    /// The object-typed setters cast their argument, so passing a value of another type throws
    /// InvalidCastException.
    /// </summary>
    private void SetInputObject(object value)
    {
        SetInput((TextSetting)value);
    }

    private object GetOutputObject()
    {
        return GetOutput();
    }

    private void SetOutputObject(object value)
    {
        SetOutput((SelectionState)value);
    }
}

/// <summary>
/// Holds per-image layout settings for subclasses, which implement Prepare and the byte-level
/// Decode. The two public Decode overloads pick a raster reader and stream its tiles to the decoder
/// info.
/// </summary>
internal abstract class TiffDecoderBase : TiffTileDecoderBase
{
    private int width;

    private bool hasAlpha;

    private TiffPredictor predictor;

    private int stripCount;

    private int stripLength;

    public abstract void Prepare(TiffStripReader2 reader);

    public abstract LayerEntry4 Decode(IList<byte> data, int offset);

    public int GetWidth()
    {
        return width;
    }

    public void SetWidth(int value)
    {
        width = value;
    }

    public bool GetHasAlpha()
    {
        return hasAlpha;
    }

    public void SetHasAlpha(bool value)
    {
        hasAlpha = value;
    }

    /// <summary>
    /// Return enum of predictor function type.
    /// </summary>
    /// <returns>TiffPredictor's enum members</returns>
    public TiffPredictor GetPredictor()
    {
        return predictor;
    }

    /// <summary>
    /// Set enum of predictor function type.
    /// </summary>
    /// <param name="value">TiffPredictor's enum members</param>
    public void SetPredictor(TiffPredictor value)
    {
        predictor = value;
    }

    public int GetStripCount()
    {
        return stripCount;
    }

    public void SetStripCount(int value)
    {
        stripCount = value;
    }

    public int GetStripLength()
    {
        return stripLength;
    }

    public void SetStripLength(int value)
    {
        stripLength = value;
    }

    public override void Decode(TiffStreamReader reader, Rectangle rectangle, IRegionFiller filler)
    {
        TiffPlanarConfigs planarConfig = GetDirectory().cfgd();
        RasterLayerBase2 source;
        // Tiled images use TiffRasterImage2 regardless of planar layout. For strips, contiguous
        // samples use TiffRasterSource and any other layout uses StripImageReader.
        if (!IsTiled())
        {
            if (planarConfig != TiffPlanarConfigs.Contiguous)
            {
                source = new StripImageReader(this, reader, filler, rectangle, GetImageData().GetData());
            }
            else
            {
                source = new TiffRasterSource(this, reader, filler, rectangle, GetImageData().GetData());
            }
        }
        else
        {
            source = new TiffRasterImage2(this, reader, filler, rectangle, GetImageData().GetData());
        }

        // The reader is disposed once the tiles of the rectangle are written, including when
        // WriteTiles throws.
        using (source)
        {
            TileWriter2.WriteTiles(rectangle, (IBoundsAware)source, (IContentSource)GetDecoderInfo());
        }
    }

    public override void Decode(TiffStreamReader reader, Rectangle rectangle, RenderOptions6 options, IRenderOptions2 renderOptions)
    {
        RasterLayerBase2 source;
        // Uses the same selection as the other overload but with different readers: tiled images
        // go to TiffTileReader3, contiguous strips to TiffTileDecoder, and other strips to
        // TiffStripReader. Only the strip readers receive the rectangle.
        if (IsTiled())
        {
            source = new TiffTileReader3(this, reader, options, renderOptions);
        }
        else if (GetDirectory().cfgd() == TiffPlanarConfigs.Contiguous)
        {
            source = new TiffTileDecoder(this, reader, options, renderOptions, rectangle);
        }
        else
        {
            source = new TiffStripReader(this, reader, options, renderOptions, rectangle);
        }

        using (source)
        {
            TileWriter2.WriteTiles(rectangle, (IBoundsAware)source, (IContentSource)GetDecoderInfo());
        }
    }
}

[StringValue]
internal sealed class BoolOption : BooleanRecord2
{
    /// <summary>
    /// The flag is the base record's enabled state under another name, so both accessors read and
    /// write one value.
    /// </summary>
    public bool GetFlag()
    {
        return GetEnabled();
    }

    public void SetFlag(bool value)
    {
        SetEnabled(value);
    }

    public override int GetSize()
    {
        return 1768842872;
    }
}

/// <summary>
/// Writes palette colors for indexed pixels, decoding each index through the supplied decompressor.
/// </summary>
internal sealed class LookupDecoder : RasterBitWriter
{
    /// <summary>The palette used to look up the decoded index values.</summary>
    private readonly int[] palette;

    private readonly IDecompressor decompressor;

    public LookupDecoder(int a, int b, int c, int[] palette, Rectangle rectangle, IDecompressor decompressor) : base(a, b, c, rectangle)
    {
        this.palette = palette;
        this.decompressor = decompressor;
    }

    /// <summary>
    /// For each of count pixels, decodes from data while advancing dataIndex by reference, takes
    /// the first decoded index and stores its palette entry at destinationIndex, which is also
    /// advanced for the caller. The destination must be an int array, and an index outside the
    /// palette throws.
    /// </summary>
    protected override void WritePixels(object destination, ref int destinationIndex, IList<byte> data, int dataIndex, int unused, int count)
    {
        int[] pixels = (int[])destination;
        for (int i = 0; i < count; i++)
        {
            var indexes = decompressor.Decode(data, ref dataIndex);
            pixels[destinationIndex++] = palette[indexes[0]];
        }
    }

    protected override void OnRowStart()
    {
        // Resets decompressor state each time the base calls this hook, so decoding state from one
        // row does not carry into the next.
        decompressor.Reset();
    }

    protected override void OnSegmentWrite(IList<byte> data, int index, int start, int count)
    {
        // Hands each segment's bytes to the decompressor instead of writing them directly.
        decompressor.CopyBlock(data, index, start, count);
    }
}
