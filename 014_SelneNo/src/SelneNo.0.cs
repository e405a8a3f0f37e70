/// <summary>
/// Holds internal helpers for document and image codecs: a writer that flushes a decoder's mode
/// byte and table, a queue that hands out batches of layout elements, a decrypting stream segment,
/// a font formatter that can embed glyphs, EMF+ region conversion, a gradient stop that raises
/// change events and converts to and from descriptors, a layer id resource, jagged array helpers, a
/// DjVu pixel loader and a PackBits decoder for TIFF strips. The classes do not call each other.
/// Some need an earlier call to set up their state. PackBitsCodec creates its decoder in
/// ProcessHeader, and EncryptedBlockCodec creates its output buffer in ApplyStackState.
/// </summary>
internal sealed class SectionWriter : IFlushable
{
    private RunLengthDecoder2 decoder;
    private BigEndianWriter writer;
    public SectionWriter(RunLengthDecoder2 decoder, BigEndianWriter writer)
    {
        this.decoder = decoder;
        this.writer = writer;
    }
    /// <summary>
    /// Writes the mode byte first and then every table byte in order. No length is written, so a
    /// reader must learn the table size some other way. An empty table writes only the mode byte.
    /// </summary>
    public void Flush()
    {
        writer.WriteByte(decoder.GetMode());
        for (int i = 0; i < decoder.GetTable().Length; i++)
        {
            writer.WriteByte(decoder.GetTable()[i]);
        }
    }
}
internal sealed class ActionQueue
{
    protected TextLayoutHost host;
    /// <summary>
    /// The queue is non-generic, so Dequeue and the peeks in TakeReadyItem cast each entry back to
    /// ElementBase.
    /// </summary>
    protected System.Collections.Queue queue = new System.Collections.Queue();
    public ActionQueue(TextLayoutHost host)
    {
        this.host = host;
    }
    public bool IsEmpty()
    {
        return queue.Count == 0;
    }
    public void Enqueue(ElementBase element)
    {
        queue.Enqueue(element);
    }
    public ElementBase Dequeue()
    {
        return (ElementBase)queue.Dequeue();
    }
    /// <summary>
    /// Builds one batch from the head of the queue into a fresh metrics clone from the host. It
    /// returns null when no element was taken.
    /// </summary>
    public SizedCloneable TakeReadyItem()
    {
        SizedCloneable item = host.CloneMetrics();
        ParagraphSplitter splitter = host.GetFontProvider();
        // Elements are removed only after the splitter accepts them into the item. The first
        // rejected element stays at the head and starts the next call.
        while (queue.Count > 0 && splitter.TrySplit(item, (ElementBase)queue.Peek()))
        {
            Dequeue();
        }
        // A single LineBreak at the head is dropped here, so the next batch does not begin with
        // it. A second consecutive LineBreak would remain.
        if (queue.Count > 0 && queue.Peek() is LineBreak)
        {
            Dequeue();
        }
        // Example: if the splitter rejects the head element at once, nothing is added, ChildCount
        // is 0 and the caller gets null rather than an empty item.
        if (item.ChildCount() <= 0)
        {
            return null;
        }
        return item;
    }
}
internal sealed class EncryptedBlockCodec : ChainedRuleBase, IStreamSegment
{
    private byte[] result;
    private ByteBuffer3 output;
    private PngCompressor cipher;
    private int offset;
    private int length;
    /// <summary>
    /// Sets up four opening and ten closing ASCII byte patterns, which the base rule uses to find
    /// the bounds of the block. SetSkipsOnMatch is turned on before they are assigned.
    /// </summary>
    public EncryptedBlockCodec(DecodeContext context, ChainedRuleBase parent) : base(context, parent)
    {
        SetSkipsOnMatch(true);
        OpenPatterns = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481650)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481544)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312477075)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312477082)) };
        ClosePatterns = new byte[][] { System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481433)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481452)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481443)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481465)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480984)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480962)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312480973)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481076)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481359)), System.Text.Encoding.ASCII.GetBytes(StringDecoder.DecodeString(312481371)) };
    }
    public byte[] GetResult()
    {
        return result;
    }
    public int Length
    {
        get
        {
            return length;
        }
        set
        {
            length = value;
        }
    }
    public int Offset
    {
        get
        {
            return offset;
        }
        set
        {
            offset = value;
        }
    }
    /// <summary>
    /// Clears the last result and output and creates a fresh decrypting cipher. Any cipher state
    /// carried over from a previous block is therefore discarded before the next one is read.
    /// </summary>
    public override void ResetState()
    {
        result = null;
        output = null;
        cipher = new PngCompressor(PngCompressor.CipherKind.Decrypt);
        base.ResetState();
    }
    /// <summary>
    /// Passes each data byte through the cipher before the base class advances. Output therefore
    /// holds the decrypted bytes in source order. Output must already exist, so ApplyStackState has
    /// to run after the last ResetState, which sets it to null.
    /// </summary>
    protected override void Advance(int index)
    {
        byte decoded = cipher.Encode(Data[index]);
        output.WriteByte(decoded);
        base.Advance(index);
    }
    protected override void ApplyStackState()
    {
        base.ApplyStackState();
        // The output buffer is built from Offset, so Offset must be set before this state is
        // applied.
        output = new ByteBuffer3(Offset);
    }
    protected override void Finish()
    {
        // The result is the output from the owner's data start up to the current position.
        // Example: position 120 and data start 20 copy 100 bytes, starting at index 20.
        result = new byte[output.GetPosition() - GetOwner().GetDataStart()];
        System.Array.Copy(output.GetBuffer(), GetOwner().GetDataStart(), result, 0, output.GetPosition() - GetOwner().GetDataStart());
        base.Finish();
    }
}
internal sealed class StyledTextFormatter : GlyphWidthTable2
{
    private readonly GlyphIndexMapper glyphMapper;
    /// <summary>
    /// When embedding is enabled, a glyph mapper for the font is created. Every later embedding
    /// step checks the same IsEmbedding flag before it uses the mapper.
    /// </summary>
    internal StyledTextFormatter(RenderContext2 context, System.Drawing.FontStyle style, FontDescriptor2 font, FontCategory category) : base(context, style, font, category)
    {
        SetFontDescriptor(new FontDescriptor(context, this));
        // The minimum character starts at the highest code, and the flag array has one slot for
        // each code from 0 to MaxCharCode. As characters are marked, the lowest one seen can then
        // replace the minimum.
        SetMinChar((char)GlyphWidthTable2.MaxCharCode);
        SetCharFlags(new bool[GlyphWidthTable2.MaxCharCode + 1]);
        if (IsEmbedding())
        {
            glyphMapper = new GlyphIndexMapper(font, false, false);
        }
    }
    internal override string GetFontName()
    {
        return StringDecoder.DecodeString(312807401);
    }
    /// <summary>
    /// The glyph mapper's data is saved ahead of the base content, so both appear in one stream in
    /// that order.
    /// </summary>
    public override void WriteContent(System.IO.Stream stream)
    {
        if (IsEmbedding())
        {
            glyphMapper.Save(stream, true, false);
        }
        base.WriteContent(stream);
    }
    private bool IsEmbedding()
    {
        return cons.IsEmbeddingEnabled();
    }
    /// <summary>
    /// Each character is looked up in the glyph mapper before base marking. The returned index is
    /// discarded, since the lookup itself is what records the glyph for embedding.
    /// </summary>
    internal override void MarkCharacters(string text)
    {
        if (IsEmbedding())
        {
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                glyphMapper.GetGlyphIndex(ch);
            }
        }
        base.MarkCharacters(text);
    }
    /// <summary>
    /// Appends at most one style suffix to the base name: the combined one for bold and italic,
    /// otherwise the bold or italic one. The result then has every occurrence of one decoded
    /// substring removed.
    /// </summary>
    protected override string BuildName()
    {
        System.Text.StringBuilder name = new System.Text.StringBuilder();
        name.Append(GetBaseName());
        if (IsBold() && IsItalic())
        {
            name.Append(StringDecoder.DecodeString(312835920));
        }
        else if (IsBold())
        {
            name.Append(StringDecoder.DecodeString(312835966));
        }
        else if (IsItalic())
        {
            name.Append(StringDecoder.DecodeString(312835954));
        }
        return name.Replace(StringDecoder.DecodeString(312691584), string.Empty).ToString();
    }
}
internal sealed class StoreProvider : IStoreProvider
{
    private ApplicationLogger logger;
    public StoreProvider()
    {
        logger = new ApplicationLogger();
    }
    /// <summary>
    /// Returns the single logger created in the constructor, so every caller shares the same
    /// instance.
    /// </summary>
    public ILogger GetStore()
    {
        return logger;
    }
}
internal static class RegionConverter
{
    /// <summary>
    /// Converts an EMF+ region to a System.Drawing region. A null region throws, and a region with
    /// no nodes returns null.
    /// </summary>
    public static System.Drawing.Region ToRegion(SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegion region, TransformMatrix transform)
    {
        if (region == null)
        {
            throw new System.ArgumentNullException(StringDecoder.DecodeString(312703960));
        }
        SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNode[] nodes = region.RegionNode;
        if (nodes.Length == 0)
        {
            return null;
        }
        // Without a transform, or with an identity transform, nodes are converted as they are.
        // Only the first node of a rect, path, empty or infinite type is used. Nodes of any other
        // type are skipped.
        if (transform == null || transform.IsIdentity())
        {
            for (int i = 0; i < nodes.Length; i++)
            {
                switch (nodes[i].Type)
                {
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeRect:
                        return new System.Drawing.Region(GeometryConverter2.ToDrawing(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRectF)nodes[i].RegionNodeData).Rect));
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypePath:
                        return GeometryConverter2.ToRegion(EmfPlusPathConverter.ToGraphicsPath(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath)nodes[i].RegionNodeData).RegionNodePath));
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeEmpty:
                        System.Drawing.Region empty = new System.Drawing.Region();
                        empty.MakeEmpty();
                        return empty;
                    case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeInfinite:
                        System.Drawing.Region infinite = new System.Drawing.Region();
                        infinite.MakeInfinite();
                        return infinite;
                }
            }
            // When no node has a handled type, a new Region() is returned, which System.Drawing
            // makes infinite.
            return new System.Drawing.Region();
        }
        for (int i = 0; i < nodes.Length; i++)
        {
            switch (nodes[i].Type)
            {
                case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeRect:
                    System.Drawing.RectangleF rect = GeometryConverter2.ToDrawing(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRectF)nodes[i].RegionNodeData).Rect);
                    // The rectangle is transformed before the region is built, so the region
                    // covers the transformed rectangle, not the original one.
                    return new System.Drawing.Region(transform.TransformRectangle(rect));
                case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypePath:
                    CompositeShape shape = EmfPlusPathConverter.ToGraphicsPath(((SelneNo.FileFormats.Emf.EmfPlus.Objects.EmfPlusRegionNodePath)nodes[i].RegionNodeData).RegionNodePath);
                    // The transform is applied to the path shape before it becomes a region.
                    shape.Draw(transform);
                    return GeometryConverter2.ToRegion(shape);
                case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeEmpty:
                    System.Drawing.Region empty = new System.Drawing.Region();
                    empty.MakeEmpty();
                    return empty;
                case SelneNo.FileFormats.Emf.EmfPlus.Consts.EmfPlusRegionNodeDataType.RegionNodeDataTypeInfinite:
                    System.Drawing.Region infinite = new System.Drawing.Region();
                    infinite.MakeInfinite();
                    return infinite;
            }
        }
        return new System.Drawing.Region();
    }
}
[TagAttribute]
internal sealed class ShapeStyle : IGradientStop
{
    private SelneNo.Color color;
    private PointKind2 type;
    private int location;
    private int medianPointLocation;
    private System.EventHandler changed;
    /// <summary>
    /// Adds a handler without a lock. The combined delegate is swapped in with CompareExchange, and
    /// the attempt is retried whenever another thread changed the field in the meantime, so no
    /// concurrent add is lost.
    /// </summary>
    internal void AddChangedHandler(System.EventHandler handler)
    {
        System.EventHandler current = changed;
        System.EventHandler expected;
        do
        {
            expected = current;
            System.EventHandler combined = (System.EventHandler)System.Delegate.Combine(expected, handler);
            current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref changed, combined, expected);
        }
        while ((object)current != (object)expected);
    }
    /// <summary>
    /// Same retry loop as AddChangedHandler, with Delegate.Remove. Removing a handler that was
    /// never added leaves the list unchanged.
    /// </summary>
    internal void RemoveChangedHandler(System.EventHandler handler)
    {
        System.EventHandler current = changed;
        System.EventHandler expected;
        do
        {
            expected = current;
            System.EventHandler remaining = (System.EventHandler)System.Delegate.Remove(expected, handler);
            current = System.Threading.Interlocked.CompareExchange<System.EventHandler>(ref changed, remaining, expected);
        }
        while ((object)current != (object)expected);
    }
    public SelneNo.Color Color
    {
        get
        {
            return color;
        }
        set
        {
            // Setting an equal value returns early, so Changed fires only on a real change. The
            // other three setters follow the same pattern.
            if (color == value)
            {
                return;
            }
            color = value;
            OnChanged();
        }
    }
    public PointKind2 Type
    {
        get
        {
            return type;
        }
        set
        {
            if (type == value)
            {
                return;
            }
            type = value;
            OnChanged();
        }
    }
    public int Location
    {
        get
        {
            return location;
        }
        set
        {
            if (location == value)
            {
                return;
            }
            location = value;
            OnChanged();
        }
    }
    public int MedianPointLocation
    {
        get
        {
            return medianPointLocation;
        }
        set
        {
            if (medianPointLocation == value)
            {
                return;
            }
            medianPointLocation = value;
            OnChanged();
        }
    }
    /// <summary>
    /// Reads a gradient stop from a descriptor by matching each structure's key name against four
    /// known keys. Unknown keys are ignored. A repeated key overwrites the earlier value, and a
    /// missing key leaves that field at its default.
    /// </summary>
    public static ShapeStyle FromCollection(ClassDefinition descriptor)
    {
        ShapeStyle style = new ShapeStyle();
        for (int i = 0; i < descriptor.GetStructures().Length; i++)
        {
            KeyedStreamBlock item = descriptor.GetStructures()[i];
            string key = item.GetKeyName().GetClassName();
            if (key == StringDecoder.DecodeString(312975246))
            {
                // The cast assumes the item under this key has the expected block type. A
                // mismatched type throws InvalidCastException.
                ClassDefinition colorItem = (ClassDefinition)item;
                style.Color = PsdDescriptorConverter.ToColor(colorItem);
            }
            else if (key == StringDecoder.DecodeString(312975281))
            {
                EnumTypeRecord typeItem = (EnumTypeRecord)item;
                style.Type = ParseRegionType(typeItem);
            }
            else if (key == StringDecoder.DecodeString(312980234))
            {
                IntegerBlock locationItem = (IntegerBlock)item;
                style.Location = locationItem.GetValue();
            }
            else if (key == StringDecoder.DecodeString(312980225))
            {
                IntegerBlock medianItem = (IntegerBlock)item;
                style.MedianPointLocation = medianItem.GetValue();
            }
        }
        return style;
    }
    /// <summary>
    /// Only one enum name is recognised, and it maps to UserStop. Any other name throws
    /// ResourceException2.
    /// </summary>
    public static PointKind2 ParseRegionType(EnumTypeRecord record)
    {
        if (record.GetEnumName().GetClassName() == StringDecoder.DecodeString(312980343))
        {
            return PointKind2.UserStop;
        }
        throw new ResourceException2(StringDecoder.DecodeString(312982005));
    }
    /// <summary>
    /// Builds a descriptor with exactly four items, in the order colour, type, location and median.
    /// These are the same keys that FromCollection reads back. Only the R, G and B channels of the
    /// colour are stored.
    /// </summary>
    public static KeyedStreamBlock BuildStyleItem(SelneNo.Color color, int location, int medianPointLocation, PointKind2 type)
    {
        ClassIdentifier name = new ClassIdentifier(StringDecoder.DecodeString(312980310));
        ClassIdentifier classId = new ClassIdentifier(StringDecoder.DecodeString(312980333));
        string displayName = StringDecoder.DecodeString(312671224);
        KeyedStreamBlock[] items = new KeyedStreamBlock[4];
        items[0] = PsdDescriptorConverter.CreateRgbDescriptor(color.R, color.G, color.B);
        // The type record uses the type key as both its key and its enum type. ToTypeName throws
        // for any kind other than UserStop.
        items[1] = new EnumTypeRecord(new ClassIdentifier(StringDecoder.DecodeString(312975281)), new ClassIdentifier(StringDecoder.DecodeString(312975281)), new ClassIdentifier(ToTypeName(type)));
        IntegerBlock locationItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980234)));
        locationItem.SetValue(location);
        items[2] = locationItem;
        IntegerBlock medianItem = new IntegerBlock(new ClassIdentifier(StringDecoder.DecodeString(312980225)));
        medianItem.SetValue(medianPointLocation);
        items[3] = medianItem;
        return new ClassDefinition(name, classId, displayName, items);
    }
    public KeyedStreamBlock ToDocument()
    {
        return BuildStyleItem(Color, Location, MedianPointLocation, Type);
    }
    private static string ToTypeName(PointKind2 type)
    {
        if (type == PointKind2.UserStop)
        {
            return StringDecoder.DecodeString(312980343);
        }
        throw new ResourceException2(StringDecoder.DecodeString(312982005));
    }
    /// <summary>
    /// Copies the delegate to a local first. A handler removed on another thread after the null
    /// check is then still safe to invoke.
    /// </summary>
    private void OnChanged()
    {
        System.EventHandler handler = changed;
        if (handler != null)
        {
            handler.Invoke(this, System.EventArgs.Empty);
        }
    }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class LayerListRecord : PsdResource
{
    private short count;
    private int[] layerIds;
    [Newtonsoft.Json.JsonConstructor]
    public LayerListRecord()
    {
        // The resource id is fixed at construction, so every instance carries the same id.
        SetId(1069);
    }
    /// <summary>
    /// The size is a two-byte count plus four bytes for each id. Example: a Count of 3 gives 2 + 12
    /// = 14 bytes.
    /// </summary>
    public override int GetDataSize()
    {
        int headerSize = 2;
        return headerSize + Count * 4;
    }
    public override int GetMinimalVersion()
    {
        return 7;
    }
    [Newtonsoft.Json.JsonProperty]
    public short Count
    {
        get
        {
            return count;
        }
        set
        {
            count = value;
        }
    }
    [Newtonsoft.Json.JsonProperty]
    public int[] LayerIds
    {
        get
        {
            return layerIds;
        }
        set
        {
            layerIds = value;
        }
    }
    /// <summary>
    /// Writes the count as a big-endian Int16 and then Count big-endian Int32 ids. LayerIds must
    /// hold at least Count entries, and any entries past Count are not written.
    /// </summary>
    protected override void WriteContent(SelneNo.StreamContainer stream)
    {
        stream.Write(ByteOrderConverter.Int16ToBigEndianBytes(Count));
        for (int i = 0; i < Count; i++)
        {
            stream.Write(ByteOrderConverter.Int32ToBigEndianBytes(LayerIds[i]));
        }
    }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class FormTypeRecord : DjvuFormNode
{
    public override BlockKind2 GetFormKind()
    {
        return BlockKind2.Form_Djvi;
    }
    /// <summary>
    /// The body reads nothing from the reader. This form kind carries no fields of its own.
    /// </summary>
    protected override void ParseBody(SerializableBinaryReader reader)
    {
    }
}
[TagAttribute]
internal sealed class SampleBitPacker : ArgbToRgb24Converter, IIntBlockWriter
{
    /// <summary>
    /// For each of count samples, reads a big-endian 16-bit value from source, scales it to 8 bits
    /// and ORs it into the destination pixel at the channel's shift. A channel outside the shift
    /// table writes nothing.
    /// </summary>
    public void WriteIntBlock(int channel, int[] destination, int destinationIndex, int count, byte[] source, int sourceIndex, int length)
    {
        if (channel >= 0 && channel < ArgbToRgb24Converter.argbBuffer.Length)
        {
            int shift = ArgbToRgb24Converter.argbBuffer[channel];
            int i = 0;
            while (i < count)
            {
                // Dividing by 257 maps 0–65535 onto 0–255, and the added 0.5 rounds. Example:
                // 65535 gives 255, and 32768 gives 127.50 + 0.5, which truncates to 128.
                byte value = (byte)(ByteOrderConverter.ReadUInt16BigEndian(source, sourceIndex) / 257d + 0.5);
                int pixel = destination[destinationIndex];
                // OR merges this channel into bits already present. The channel's target bits must
                // be clear beforehand, or old and new values mix.
                pixel |= value << shift;
                destination[destinationIndex++] = pixel;
                sourceIndex += 2;
                i++;
            }
        }
    }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class DjvuPageElement : DjvuPageHolder
{
    [Newtonsoft.Json.JsonProperty]
    private DjvuTextPage parent;
    [Newtonsoft.Json.JsonProperty]
    private LayoutNode zone;
    public DjvuPageElement(SelneNo.FileFormats.Djvu.DjvuPage page, DjvuTextPage parent, LayoutNode zone) : base(page)
    {
        this.zone = zone;
        this.parent = parent;
    }
    public DjvuTextPage GetParent()
    {
        return parent;
    }
    private void SetParent(DjvuTextPage value)
    {
        // Assigns only when a different object is given. This compares references, not values.
        if ((object)GetParent() != (object)value)
        {
            parent = value;
        }
    }
    public LayoutNode GetZone()
    {
        return zone;
    }
    private void SetZone(LayoutNode value)
    {
        if ((object)GetZone() != (object)value)
        {
            zone = value;
        }
    }
}
internal sealed class JaggedArrayHelper
{
    /// <summary>
    /// Only the outer two levels are allocated, and every innermost short array is left null for
    /// the caller to fill.
    /// </summary>
    public static short[][][] CreateJaggedShorts(int outerCount, int innerCount)
    {
        short[][][] result = new short[outerCount][][];
        for (int i = 0; i < outerCount; i++)
        {
            result[i] = new short[innerCount][];
        }
        return result;
    }
    /// <summary>
    /// Allocates outerCount groups of innerCount null row slots. Each group is paired with a
    /// BitArray of innerCount bits, all of them false.
    /// </summary>
    public static void CreateTables(int outerCount, int innerCount, out short[][][] tables, out System.Collections.BitArray[] flags)
    {
        tables = new short[outerCount][][];
        flags = new System.Collections.BitArray[outerCount];
        for (int i = 0; i < outerCount; i++)
        {
            tables[i] = new short[innerCount][];
            flags[i] = new System.Collections.BitArray(innerCount);
        }
    }
    /// <summary>
    /// Uses floor(sqrt(length)) as the side length, and any values past size*size are ignored.
    /// Element [i][j] comes from index j*size+i. Example: 0..8 gives a first row of 0, 3, 6.
    /// </summary>
    public static T[][] ToSquareMatrix<T>(T[] values)
    {
        int size = (int)System.Math.Sqrt(values.Length);
        T[][] matrix = new T[size][];
        for (int i = 0; i < size; i++)
        {
            matrix[i] = new T[size];
            for (int j = 0; j < size; j++)
            {
                matrix[i][j] = values[j * size + i];
            }
        }
        return matrix;
    }
    /// <summary>
    /// Copies a window from each non-null plane: the first height rows, width values per row,
    /// starting at column blockOffset*8. Example: a blockOffset of 2 starts at column 16. Null
    /// planes stay null in the result.
    /// </summary>
    public static short[][][] ExtractRegion(short[][][] source, int blockOffset, int width, int height)
    {
        short[][][] result = new short[source.Length][][];
        for (int i = 0; i < source.Length; i++)
        {
            if (source[i] != null)
            {
                result[i] = new short[height][];
                for (int row = 0; row < height; row++)
                {
                    result[i][row] = new short[width];
                    System.Array.Copy(source[i][row], blockOffset * 8, result[i][row], 0, width);
                }
            }
        }
        return result;
    }
    /// <summary>
    /// Writes source into target starting at rowOffset and columnOffset. Target must already have
    /// rows long enough to hold the whole source block at that offset.
    /// </summary>
    public static void CopyInto<T>(ref T[][] target, T[][] source, int rowOffset, int columnOffset)
    {
        for (int row = 0; row < source.Length; row++)
        {
            for (int column = 0; column < source[row].Length; column++)
            {
                target[rowOffset + row][columnOffset + column] = source[row][column];
            }
        }
    }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed class DjvuRasterLoader : SelneNo.IRasterImageArgb32PixelLoader, SelneNo.IRasterImageRawDataLoader
{
    [Newtonsoft.Json.JsonProperty]
    private int width;
    [Newtonsoft.Json.JsonProperty]
    private int height;
    [Newtonsoft.Json.JsonProperty]
    private int argbColor;
    [Newtonsoft.Json.JsonProperty]
    private SelneNo.FileFormats.Djvu.DjvuPage page;
    public DjvuRasterLoader(SelneNo.FileFormats.Djvu.DjvuPage page, int width, int height, int argbColor)
    {
        this.width = width;
        this.height = height;
        this.argbColor = argbColor;
        this.page = page;
    }
    /// <summary>
    /// Always false, so callers must take the ARGB path, not raw data.
    /// </summary>
    public bool IsRawDataAvailable
    {
        get
        {
            return false;
        }
    }
    /// <summary>
    /// Wraps the fill colour, image size, requested rectangle and caller's loader in a
    /// PartialPixelRegion. The rectangle is then processed through TileProcessor, with the page's
    /// parent image as the progress source.
    /// </summary>
    public void LoadPartialArgb32Pixels(SelneNo.Rectangle rectangle, SelneNo.IPartialArgb32PixelLoader partialLoader)
    {
        IRegionInvalidator region = new DjvuRasterLoader.PartialPixelRegion(argbColor, width, height, rectangle, partialLoader);
        TileProcessor.Process(rectangle, region, (IProgressSource2)page.ParentImage);
    }
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    internal sealed class PartialPixelRegion : IRegionInvalidator
    {
        [Newtonsoft.Json.JsonProperty]
        private int width;
        [Newtonsoft.Json.JsonProperty]
        private int height;
        [Newtonsoft.Json.JsonProperty]
        private int argbColor;
        [Newtonsoft.Json.JsonProperty]
        private SelneNo.IPartialArgb32PixelLoader partialLoader;
        [Newtonsoft.Json.JsonProperty]
        private SelneNo.Rectangle rectangle;
        /// <summary>
        /// Only stores its arguments. The region keeps the colour, size, rectangle and loader
        /// together for TileProcessor.
        /// </summary>
        public PartialPixelRegion(int argbColor, int width, int height, SelneNo.Rectangle rectangle, SelneNo.IPartialArgb32PixelLoader partialLoader)
        {
            this.width = width;
            this.height = height;
            this.argbColor = argbColor;
            this.partialLoader = partialLoader;
            this.rectangle = rectangle;
        }
    }
}
internal sealed class HatchBrushFactory : IBoundsMapper
{
    private readonly ArgbColor foreColor;
    public HatchBrushFactory(ArgbColor foreColor)
    {
        this.foreColor = foreColor;
    }
    /// <summary>
    /// Each call returns a new cross hatch pattern with the fore colour over white. The result is
    /// the same for any bounds.
    /// </summary>
    public BrushDescriptor CreateShape(SelneNo.RectangleF bounds)
    {
        System.Drawing.Drawing2D.HatchStyle style = System.Drawing.Drawing2D.HatchStyle.Cross;
        HatchPattern pattern = new HatchPattern(style, foreColor, ArgbColor.White);
        return pattern;
    }
}
[Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
internal sealed partial class PackBitsCodec : TiffRasterLoader2
{
    [Newtonsoft.Json.JsonProperty]
    private PackBitsCodec.PackBitsDecoder decoder;
    /// <summary>
    /// The decoder is created here from the strip decoder, which must also be an IBufferFactory.
    /// DecodeBlock relies on this having run first.
    /// </summary>
    public override void ProcessHeader(TiffStripDecoder stripDecoder)
    {
        decoder = new PackBitsCodec.PackBitsDecoder((IBufferFactory)stripDecoder);
    }
    public override ResultInfo DecodeBlock(byte[] buffer, int count)
    {
        return decoder.DecodeBlock(buffer, count);
    }
    [Newtonsoft.Json.JsonObject(Newtonsoft.Json.MemberSerialization.OptIn)]
    private sealed partial class PackBitsDecoder
    {
        /// <summary>
        /// These fields persist between DecodeBlock calls, so a run cut short by a full destination
        /// or by the end of a chunk resumes where it stopped.
        /// </summary>
        [Newtonsoft.Json.JsonProperty]
        private byte[] sourceData;
        [Newtonsoft.Json.JsonProperty]
        private int sourceDataLength;
        [Newtonsoft.Json.JsonProperty]
        private int sourceIndex;
        [Newtonsoft.Json.JsonProperty]
        private PackBitsCodec.PackBitsDecoder.PackBitsState state;
        [Newtonsoft.Json.JsonProperty]
        private int unpackedByteCount;
        [Newtonsoft.Json.JsonProperty]
        private int numberOfBytesToUnpack;
        [Newtonsoft.Json.JsonProperty]
        private IBufferFactory bufferReader;
        public PackBitsDecoder(IBufferFactory bufferReader)
        {
            this.bufferReader = bufferReader;
        }
        /// <summary>
        /// Fills destination with up to count decoded bytes and reports the number written. End of
        /// data stops early but still counts as valid. A read error returns an invalid result
        /// carrying the error.
        /// </summary>
        public ResultInfo DecodeBlock(byte[] destination, int count)
        {
            int written = 0;
            sbyte header;
            RecoveryInfo chunk;
            int limit = count;
            ResultInfo result;
            while (written < limit)
            {
                // A new chunk is fetched only once every byte of the current one has been used.
                // The index then restarts at 0.
                if (sourceData == null || sourceIndex > sourceDataLength - 1)
                {
                    chunk = bufferReader.Create();
                    if (chunk.Owner == ReadStatus.EndOfData)
                    {
                        break;
                    }
                    if (chunk.Owner == ReadStatus.Error)
                    {
                        result = default(ResultInfo);
                        result.IsValid = false;
                        result.Error = chunk.Error;
                        return result;
                    }
                    sourceData = chunk.Data;
                    sourceDataLength = chunk.Length;
                    sourceIndex = 0;
                }
                if (state == PackBitsCodec.PackBitsDecoder.PackBitsState.Header)
                {
                    header = (sbyte)sourceData[sourceIndex++];
                    // Example: header 2 starts a literal run that copies the next 3 bytes.
                    if (header >= 0 && header <= 127)
                    {
                        state = PackBitsCodec.PackBitsDecoder.PackBitsState.Literal;
                        numberOfBytesToUnpack = header + 1;
                        unpackedByteCount = 0;
                    }
                    else if (header <= -1 && header >= -127)
                    {
                        // Example: header 0xFD is read as -3, so the following byte is repeated 4
                        // times.
                        state = PackBitsCodec.PackBitsDecoder.PackBitsState.Repeat;
                        numberOfBytesToUnpack = -header + 1;
                        unpackedByteCount = 0;
                    }
                    else
                    {
                        // A header of -128 produces no output, and the next byte is read as a new
                        // header.
                        state = PackBitsCodec.PackBitsDecoder.PackBitsState.Header;
                    }
                }
                else if (state == PackBitsCodec.PackBitsDecoder.PackBitsState.Literal)
                {
                    // Literal copying stops at the end of the chunk or of the destination. The
                    // outer loop then fetches more data or returns, and unpackedByteCount carries
                    // the partial run forward.
                    while (unpackedByteCount < numberOfBytesToUnpack && (sourceIndex < sourceDataLength && written < limit))
                    {
                        destination[written++] = sourceData[sourceIndex++];
                        unpackedByteCount++;
                    }
                    if (unpackedByteCount == numberOfBytesToUnpack)
                    {
                        state = PackBitsCodec.PackBitsDecoder.PackBitsState.Header;
                    }
                }
                else if (state == PackBitsCodec.PackBitsDecoder.PackBitsState.Repeat)
                {
                    // The repeated byte is read without advancing the index. If the destination
                    // fills mid-run, the next call reads the same byte again.
                    byte value = sourceData[sourceIndex];
                    while (unpackedByteCount < numberOfBytesToUnpack && written < limit)
                    {
                        destination[written++] = value;
                        unpackedByteCount++;
                    }
                    if (unpackedByteCount == numberOfBytesToUnpack)
                    {
                        // The index moves past the repeated byte only after the run is complete.
                        sourceIndex++;
                        state = PackBitsCodec.PackBitsDecoder.PackBitsState.Header;
                    }
                }
            }
            result = default(ResultInfo);
            result.IsValid = true;
            result.Code = written;
            return result;
        }
    }
}
