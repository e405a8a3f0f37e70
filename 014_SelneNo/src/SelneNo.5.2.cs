/*
 * Collects several unrelated helper types. A composite glyph merges its components' transformed
 * outlines into one buffer the first time it is asked. A JSON property node holds exactly one
 * value in a single-slot list. The rest are a growable byte buffer, a GIF sub-block codec, color
 * matrix and tone curve builders, a bit reader that reads either bit order, a signature entry
 * writer and a style property resolver. Apart from the nested list and enumerator inside
 * IChildNode, none of these types calls another. IChildNode sends every child operation through
 * its SingleChildList, so the value can be set or replaced but never added alongside another or
 * removed.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;

/// <summary>
/// Glyph built from several components, each with its own outline table and placement matrix; its
/// geometry is all components' transformed outlines joined end to end.
/// </summary>
internal sealed class CompositeGlyph : Drawable
{
    /// <summary>
    /// Component list; its order decides where each component's points land in the merged buffer.
    /// </summary>
    private DmkCollection components;
    /// <summary>
    /// Becomes true once geometry exists, either merged by GetGeometry or supplied through
    /// SetGeometry; Clone copies it.
    /// </summary>
    private bool geometryBuilt;
    /// <summary>
    /// Per-instance lock object, so concurrent first calls to GetGeometry merge only once.
    /// </summary>
    private object syncRoot = new object();

    internal CompositeGlyph()
    {
        components = new DmkCollection();
    }

    /// <summary>
    /// Copies the node list entries into a new plain Drawable and carries over min X/Y, bounds,
    /// rotation and position; components are not copied, and the same path objects are added rather
    /// than cloned.
    /// </summary>
    internal Drawable Duplicate()
    {
        Drawable copy = new Drawable();
        foreach (ICloneablePath path in GetNodes().cfbw())
        {
            copy.GetNodes().cfbw().Add(path);
        }
        copy.SetMinX(GetMinX());
        copy.SetMinY(GetMinY());
        copy.SetBounds(GetBounds());
        copy.SetRotation(GetRotation());
        copy.SetX(GetX());
        copy.SetY(GetY());
        return copy;
    }

    public DmkCollection GetSegments()
    {
        return components;
    }

    [SpecialName]
    internal override ObjectFactory9 GetGeometry()
    {
        // The outer check skips the lock once geometry exists; the inner check stops a thread that
        // was waiting on the lock from merging a second time.
        if (!geometryBuilt)
        {
            lock (syncRoot)
            {
                if (!geometryBuilt)
                {
                    AccumulationBuffer result;
                    int i;
                    AccumulationBuffer source;
                    int pointTotal = 0;
                    int j;
                    int contourTotal = 0;
                    // The first pass only sizes the arrays: it sums each component table's
                    // ActiveCount and PointCount so every merged array is allocated once.
                    foreach (GlyphComponent part in GetSegments())
                    {
                        pointTotal += ((AccumulationBuffer)part.GetTable().GetGeometry()).ActiveCount;
                        contourTotal += ((AccumulationBuffer)part.GetTable().GetGeometry()).PointCount;
                    }
                    // The per-point arrays are sized from pointTotal and ContourEnds from
                    // contourTotal; result.ActiveCount and result.PointCount then serve as running
                    // write offsets.
                    result = AccumulationBuffer.CreateEmpty();
                    result.XCoords = new double[pointTotal];
                    result.YCoords = new double[pointTotal];
                    result.PointFlags = new byte[pointTotal];
                    result.ContourStarts = new bool[pointTotal];
                    result.ContourClosed = new bool[pointTotal];
                    result.ContourEnds = new ushort[contourTotal];
                    AffineMatrix3 transform;
                    foreach (GlyphComponent part in GetSegments())
                    {
                        // Each component's points go through that component's own reference matrix
                        // before being copied in.
                        transform = part.GetReference();
                        source = (AccumulationBuffer)part.GetTable().GetGeometry();
                        for (i = 0; i < source.ActiveCount; i++)
                        {
                            double x;
                            double y;
                            transform.Transform(source.XCoords[i], source.YCoords[i], out x, out y);
                            // Points are appended after those of earlier components, offset by the
                            // running ActiveCount.
                            result.XCoords[i + result.ActiveCount] = x;
                            result.YCoords[i + result.ActiveCount] = y;
                            result.PointFlags[i + result.ActiveCount] = source.PointFlags[i];
                            result.ContourStarts[i + result.ActiveCount] = source.ContourStarts[i];
                            result.ContourClosed[i + result.ActiveCount] = source.ContourClosed[i];
                        }
                        // Contour end indices are local to their component, so each one is shifted
                        // by the points already merged. For example, a first component of 10
                        // points ending contours at 4 and 9, followed by a second of 6 points
                        // ending at 5, gives ends 4, 9 and 15.
                        for (j = 0; j < source.ContourEnds.Length; j++)
                        {
                            // The sum is narrowed to 16 bits, so merged end indices must stay
                            // within the ushort range.
                            result.ContourEnds[j + result.PointCount] = (ushort)((uint)(result.ActiveCount + source.ContourEnds[j]));
                        }
                        // The offsets advance only after both copy loops, so every index above
                        // uses the offsets from before this component.
                        result.ActiveCount += source.ActiveCount;
                        result.PointCount += source.PointCount;
                    }
                    // The flag is set after Geometry is assigned, so the unlocked outer check
                    // reports true only once the result is stored.
                    Geometry = result;
                    geometryBuilt = true;
                }
            }
        }
        return Geometry;
    }

    [SpecialName]
    internal override void SetGeometry(ObjectFactory9 geometry)
    {
        // Marks the geometry as built, so GetGeometry returns this value instead of merging
        // components.
        Geometry = geometry;
        geometryBuilt = true;
    }

    internal override Drawable CreateEmpty()
    {
        return new CompositeGlyph();
    }

    public override object Clone()
    {
        // The copy gets the same GlyphComponent objects rather than duplicates, so both glyphs
        // share component instances. Because the flag is copied too, a copy of a built glyph will
        // not merge again.
        CompositeGlyph copy = base.Clone() as CompositeGlyph;
        foreach (GlyphComponent component in components)
        {
            copy.components.Add(component);
        }
        copy.geometryBuilt = geometryBuilt;
        return copy;
    }
}

/// <summary>
/// Base for block writers that base their decisions on a flag read from a shared global state.
/// </summary>
internal abstract class AccessPolicyBase : IBlockWriter
{
    protected AccessPolicyBase()
    {
    }

    public virtual void Write(DocumentBase document)
    {
        // Queries the shared state's boyi flag and discards the result; subclasses can override
        // this to do the writing.
        SharedState.GetInstance().GetState().boyi();
    }

    /// <summary>
    /// Passes whenever the shared state's boyi check is true, whatever the document says; otherwise
    /// it falls back to the document's IsValid.
    /// </summary>
    protected bool IsAllowed(DocumentBase document)
    {
        if (SharedState.GetInstance().GetState().boyi())
        {
            return true;
        }
        return document.IsValid;
    }
}

/// <summary>
/// Plain holder pairing an offset with its owning RecordState; each overloaded method pair acts as
/// a getter and a setter.
/// </summary>
internal sealed class ItemGroup
{
    private long offset;
    private RecordState owner;

    public ItemGroup()
    {
    }

    public long Offset()
    {
        return offset;
    }

    public void Offset(long value)
    {
        offset = value;
    }

    public RecordState Owner()
    {
        return owner;
    }

    public void Owner(RecordState value)
    {
        owner = value;
    }
}

/// <summary>
/// JSON property node made of a name and exactly one value. The value is kept in a SingleChildList,
/// so the ContainerItem machinery sees a one-element child list.
/// </summary>
[ByteValue((byte)1)]
[DataTag((byte)0)]
internal sealed class IChildNode : ContainerItem
{
    /// <summary>
    /// Fixed at construction; the constructors that take a name check it for null.
    /// </summary>
    private readonly string name;
    private readonly IChildNode.SingleChildList valueHolder = new IChildNode.SingleChildList();

    /// <summary>
    /// Copy constructor; only the name is copied here, and everything else is left to the base copy
    /// constructor.
    /// </summary>
    public IChildNode(IChildNode other) : base(other)
    {
        name = other.PropertyName();
    }

    internal IChildNode(string propertyName)
    {
        ArgumentGuard.RequireNotNull(propertyName, StringTable.GetString(1523034400));
        name = propertyName;
    }

    /// <summary>
    /// The whole args array is forwarded as one content object, not spread out into several values.
    /// </summary>
    public IChildNode(string s, params object[] args) : this(s, (object)args)
    {
    }

    public IChildNode(string propertyName, [DataTag((byte)2)] object content)
    {
        ArgumentGuard.RequireNotNull(propertyName, StringTable.GetString(1523034400));
        name = propertyName;
        // Content is wrapped one of two ways depending on cblh, and the result becomes the single
        // value via SetValue.
        SetValue(cblh(content) ? new jmj(content) : ContainerItem.cblq(content));
    }

    [SpecialName]
    protected override System.Collections.Generic.IList<Node> Children()
    {
        return valueHolder;
    }

    [DebuggerStepThrough]
    public string PropertyName()
    {
        return name;
    }

    [DebuggerStepThrough]
    public Node Value()
    {
        return valueHolder.item;
    }

    /// <summary>
    /// A null argument is stored as an explicit null-token node. The first call inserts into the
    /// empty slot; later calls replace through SetItem, because InsertItem throws once a value
    /// exists.
    /// </summary>
    public void SetValue(Node value)
    {
        cbkz();
        Node newValue = value ?? OperandValue2.CreateNull();
        if (valueHolder.item == null)
        {
            InsertItem(0, newValue, false);
            return;
        }
        SetItem(0, newValue);
    }

    internal override Node GetItem(int index)
    {
        // Index 0 is the only valid position.
        if (index != 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        return Value();
    }

    [ByteValue((byte)2)]
    internal override void SetItem(int index, Node item)
    {
        if (index != 0)
        {
            throw new ArgumentOutOfRangeException();
        }
        // Replacing the value with an equal one (per cbll) returns before any notification.
        // Otherwise dqdp, when present, receives OnItemAdded before the base replacement and
        // NotifyItemChanged after it.
        if (ContainerItem.cbll(Value(), item))
        {
            return;
        }
        ((IQueryContext)(object)dqdp)?.OnItemAdded(this);
        base.SetItem(0, item);
        ((IQueryContext)(object)dqdp)?.NotifyItemChanged(this);
    }

    [ByteValue((byte)2)]
    internal override bool TryAddItem(Node item)
    {
        // A property can't gain a second value, so adding always throws; the value can only be set
        // through SetValue.
        throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523570900), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)typeof(IChildNode)));
    }

    internal override void RemoveItemAt(int index)
    {
        // Removing the value is refused the same way; the slot can only be replaced.
        throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523570900), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)typeof(IChildNode)));
    }

    [ByteValue((byte)2)]
    internal override int IndexOfItem(Node item)
    {
        // Null never matches, even when the slot is empty.
        if (item == null)
        {
            return -1;
        }
        return valueHolder.IndexOf(item);
    }

    [ByteValue((byte)2)]
    internal override bool InsertItem(int index, Node item, bool skipParentCheck)
    {
        // Comment tokens are dropped silently rather than stored as the value.
        if (item != null && item.Type == JsonTokenType.Comment)
        {
            return false;
        }
        // Insertion only fills an empty slot. If a value is present it throws whatever index was
        // asked for, and the base insert always targets index 0.
        if (Value() != null)
        {
            throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523570873), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)typeof(IChildNode)));
        }
        return base.InsertItem(0, item, false);
    }

    [ByteValue((byte)2)]
    internal override bool ContainsItem(Node item)
    {
        return Value() == item;
    }

    internal override void PopulateFrom(object content, [DataTag((byte)2)] ComparisonSettings settings)
    {
        // Takes the value only from another IChildNode, and only if that value is non-null and not
        // a null token, so merging never overwrites with null; settings is not used.
        Node value = (content as IChildNode)?.Value();
        if (value != null && value.Type != JsonTokenType.Null)
        {
            SetValue(value);
        }
    }

    internal override void ClearItems()
    {
        // Clearing would leave the property without a value, so it always throws.
        throw new Newtonsoft.Json.JsonException(StringHelper.Format(StringTable.GetString(1523570900), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)typeof(IChildNode)));
    }

    internal override bool DeepEquals(Node node)
    {
        IChildNode other = node as IChildNode;
        // Equal only to another property with the same name (ordinal string comparison) whose
        // content also matches per cbld.
        return other != null && name == other.PropertyName() && cbld(other);
    }

    internal override Node DeepClone()
    {
        return new IChildNode(this);
    }

    public override JsonTokenType Type
    {
        [DebuggerStepThrough]
        get
        {
            return JsonTokenType.Property;
        }
    }

    public override void WriteTo(JsonWriter writer, params JsonConverterBase[] converters)
    {
        // Writes the name first, then the value; when there is no value, appy is called in its
        // place.
        writer.appp(name);
        Node value = Value();
        if (value != null)
        {
            value.WriteTo(writer, converters);
            return;
        }
        writer.appy();
    }

    internal override int GetDeepHashCode()
    {
        // Combines the name's hash with the value's deep hash by XOR; a missing value contributes
        // 0.
        return name.GetHashCode() ^ (Value()?.GetDeepHashCode() ?? 0);
    }

    public static IChildNode Load(JsonReader reader)
    {
        return Load(reader, (DisplayOptions)null);
    }

    public static IChildNode Load(JsonReader reader, [DataTag((byte)2)] DisplayOptions options)
    {
        // At a None token the reader must first advance through pml, or the load fails. After bppe
        // runs, the current token must be a property name.
        if (reader.ajvr() == Newtonsoft.Json.JsonToken.None && !reader.pml())
        {
            throw Newtonsoft.Json.JsonReaderException.Create(reader, StringTable.GetString(1523570822));
        }
        reader.bppe();
        if (reader.ajvr() != Newtonsoft.Json.JsonToken.PropertyName)
        {
            throw Newtonsoft.Json.JsonReaderException.Create(reader, StringHelper.Format(StringTable.GetString(1523571543), (System.IFormatProvider)System.Globalization.CultureInfo.InvariantCulture, (object)reader.ajvr()));
        }
        // The token's value becomes the name; atjf and then cblv run on the new node with the same
        // reader and options.
        IChildNode node = new IChildNode((string)reader.pzb());
        node.atjf(reader as IFlagSet, options);
        node.cblv(reader, options);
        return node;
    }

    /// <summary>
    /// IList view over one nullable slot: Count is 0 or 1, and index 0 is the only position.
    /// </summary>
    [DataTag((byte)0)]
    private sealed class SingleChildList : System.Collections.Generic.IList<Node>, System.Collections.Generic.ICollection<Node>, System.Collections.Generic.IEnumerable<Node>, System.Collections.IEnumerable
    {
        [DataTag((byte)2)]
        internal Node item;

        public SingleChildList()
        {
        }

        public System.Collections.Generic.IEnumerator<Node> GetEnumerator()
        {
            return new IChildNode.SingleChildList.SingleChildEnumerator(0) { owner = this };
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Add overwrites any existing item instead of growing the list.
        /// </summary>
        public void Add(Node value)
        {
            item = value;
        }

        public void Clear()
        {
            item = null;
        }

        public bool Contains(Node value)
        {
            return item == value;
        }

        public void CopyTo(Node[] array, int index)
        {
            // Writes nothing when the slot is empty, matching a Count of 0.
            if (item != null)
            {
                array[index] = item;
            }
        }

        public bool Remove(Node value)
        {
            if (item == value)
            {
                item = null;
                return true;
            }
            return false;
        }

        public int Count
        {
            get
            {
                if (item == null)
                {
                    return 0;
                }
                return 1;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public int IndexOf(Node value)
        {
            if (item != value)
            {
                return -1;
            }
            return 0;
        }

        /// <summary>
        /// Only index 0 is acted on; other indexes are ignored without error, unlike the indexer,
        /// which throws for them.
        /// </summary>
        public void Insert(int index, Node value)
        {
            if (index == 0)
            {
                item = value;
            }
        }

        /// <summary>
        /// As with Insert, nonzero indexes are ignored silently.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (index == 0)
            {
                item = null;
            }
        }

        public Node this[int index]
        {
            get
            {
                if (index != 0)
                {
                    throw new IndexOutOfRangeException();
                }
                return item;
            }
            set
            {
                if (index != 0)
                {
                    throw new IndexOutOfRangeException();
                }
                item = value;
            }
        }

        /// <summary>
        /// Yields the slot's item at most once. State is 0 before the first MoveNext, 1 after the
        /// item is yielded, and -1 when finished.
        /// </summary>
        internal sealed class SingleChildEnumerator : System.Collections.Generic.IEnumerator<Node>, IDisposable, System.Collections.IEnumerator
        {
            private int state;
            private Node current;

            [DataTag((byte)0)]
            public IChildNode.SingleChildList owner;

            [System.Diagnostics.DebuggerHidden]
            public SingleChildEnumerator(int state)
            {
                this.state = state;
            }

            [System.Diagnostics.DebuggerHidden]
            void IDisposable.Dispose()
            {
            }

            bool System.Collections.IEnumerator.MoveNext()
            {
                // On the first call, an empty slot ends enumeration at once. Otherwise the item is
                // captured into current, so later changes to the slot don't affect this pass.
                if (state == 0)
                {
                    state = -1;
                    if (owner.item == null)
                    {
                        return false;
                    }
                    current = owner.item;
                    state = 1;
                    return true;
                }
                // Every later call reports the end, and the enumerator stays finished.
                if (state == 1)
                {
                    state = -1;
                }
                return false;
            }

            Node System.Collections.Generic.IEnumerator<Node>.Current
            {
                [System.Diagnostics.DebuggerHidden]
                get
                {
                    return current;
                }
            }

            [System.Diagnostics.DebuggerHidden]
            void System.Collections.IEnumerator.Reset()
            {
                // Restarting is not supported; a new enumerator must be obtained from
                // GetEnumerator.
                throw new NotSupportedException();
            }

            object System.Collections.IEnumerator.Current
            {
                [System.Diagnostics.DebuggerHidden]
                [return: DataTag((byte)0)]
                get
                {
                    return current;
                }
            }
        }
    }
}

/// <summary>
/// Keyed collection of PathNode indexed by each node's GetKey; as with any KeyedCollection, adding
/// a second item with an existing key throws ArgumentException.
/// </summary>
internal sealed class PathNodeCollection : System.Collections.ObjectModel.KeyedCollection<string, PathNode>
{
    public PathNodeCollection() : base()
    {
    }

    protected override string GetKeyForItem(PathNode item)
    {
        return item.GetKey();
    }
}

/// <summary>
/// In-memory byte store that grows as it is written: reads are plain array accesses, while writes
/// first grow the array if needed.
/// </summary>
internal sealed class ByteBuffer5 : ByteBufferBase
{
    /// <summary>
    /// Starting size of every new buffer's array.
    /// </summary>
    private static int initialCapacity = 256;
    private byte[] buffer;

    public ByteBuffer5() : base(0, 0x7fffffff, true)
    {
        buffer = new byte[initialCapacity];
    }

    /// <summary>
    /// Growing to offset + 1 lets a write land past the current end; any skipped bytes stay zero.
    /// </summary>
    protected override void SetByte(int offset, byte value)
    {
        EnsureCapacity(offset + 1);
        buffer[offset] = value;
    }

    protected override int SetBytes(int offset, byte[] source, int index, int count)
    {
        EnsureCapacity(offset + count);
        Array.Copy(source, index, buffer, offset, count);
        return count;
    }

    /// <summary>
    /// Reads never grow the array: an offset beyond its length throws, while unwritten bytes inside
    /// it read as 0.
    /// </summary>
    protected override int GetByte(int offset)
    {
        return buffer[offset];
    }

    protected override int GetBytes(int offset, byte[] target, int index, int count)
    {
        Array.Copy(buffer, offset, target, index, count);
        return count;
    }

    public override void Flush()
    {
        // Releases the array; later reads or writes find it null, so the buffer can't be used
        // after Flush.
        buffer = null;
    }

    public override int WriteToStream(StreamWriter sw, int offset, int count)
    {
        // Writes straight to the underlying stream, bypassing any text still buffered in the
        // StreamWriter; the range must lie inside the array.
        sw.BaseStream.Write(buffer, offset, count);
        return count;
    }

    private void EnsureCapacity(int minimumLength)
    {
        if (minimumLength <= buffer.Length)
        {
            return;
        }
        // Grows to at least double the current length, or to exactly the needed length if that is
        // larger. With 256 bytes, writing at offset 300 gives max(301, 512) = 512; copying 1000
        // bytes at offset 0 gives max(1000, 512) = 1000.
        int newLength = Math.Max(minimumLength, buffer.Length * 2);
        byte[] grown = new byte[newLength];
        Array.Copy(buffer, 0, grown, 0, buffer.Length);
        buffer = grown;
    }
}

/// <summary>
/// Reads and writes one GIF data sub-block of size 3 whose first content byte is 1. The block is
/// stored with its size byte but without the zero terminator.
/// </summary>
internal sealed class GifBlockCodec : IStreamCodec
{
    public GifBlockCodec()
    {
    }

    public byte[] Encode(SelneNo.StreamContainer stream)
    {
        if (stream == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523033693));
        }
        // Remembered so the whole sub-block, size byte included, can be read again after
        // validation.
        long position = stream.Position;
        int length = stream.ReadByte();
        // Holds the size byte plus the content; for the only accepted size, 3, that is 4 bytes.
        byte[] block = new byte[length + 1];
        if (length != 3)
        {
            throw new ArgumentException(StringTable.GetString(1523033670));
        }
        if (stream.ReadByte() != 1)
        {
            throw new ArgumentException(StringTable.GetString(1523033612));
        }
        byte[] header = new byte[2];
        stream.Read(header, 0, header.Length);
        BitConverter.ToUInt16(header, 0);
        // Rewinds to the size byte and reads the size byte plus the content into block.
        stream.Seek(position, SelneNo.SeekOrigin.Begin);
        stream.Read(block, 0, block.Length);
        // The sub-block must be followed by the zero terminator, which is consumed but left out of
        // the result.
        if (stream.ReadByte() != 0)
        {
            throw new SelneNo.CoreExceptions.ImageFormats.GifImageException(StringTable.GetString(1523033782));
        }
        return block;
    }

    public void Decode(byte[] data, Stream output)
    {
        if (data == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523032408));
        }
        if (output == null)
        {
            throw new ArgumentNullException(StringTable.GetString(1523032397));
        }
        // Inverse of Encode: the stored bytes are written unchanged, and the zero terminator that
        // Encode stripped is appended.
        output.Write(data, 0, data.Length);
        output.WriteByte(0);
    }
}

/// <summary>
/// Label and hint with an on/off flag; the setters are internal, so only this assembly can change
/// them.
/// </summary>
internal sealed class FontFaceEntry
{
    private bool enabled;
    private string label;
    private string hint;

    public FontFaceEntry()
    {
    }

    public bool Enabled()
    {
        return enabled;
    }

    internal void Enabled(bool value)
    {
        enabled = value;
    }

    public string Label()
    {
        return label;
    }

    internal void Label(string value)
    {
        label = value;
    }

    public string Hint()
    {
        return hint;
    }

    internal void Hint(string value)
    {
        hint = value;
    }
}

/// <summary>
/// Serialized adjustment values with their defaults: channel multipliers 1, bounds and threshold
/// -1, no levels, enabled true, brightness 0 and a Color00FFFFFF background.
/// </summary>
internal sealed class ImageAdjustmentSettings
{
    [Serialized]
    internal float brightness;
    [Serialized]
    internal ArgbColor backgroundColor = ArgbColor.Color00FFFFFF;
    [Serialized]
    internal bool enabled = true;
    [Serialized]
    internal int lowerBound = -1;
    [Serialized]
    internal int upperBound = -1;
    [Serialized]
    internal float[] levels = new float[0];
    [Serialized]
    internal float threshold = -1f;
    [Serialized]
    internal float red = 1f;
    [Serialized]
    internal float green = 1f;
    [Serialized]
    internal float blue = 1f;
    [Serialized]
    internal float alpha = 1f;

    public ImageAdjustmentSettings()
    {
    }
}

/// <summary>
/// String-typed Binding that carries a settable count and a quote flag fixed at construction.
/// </summary>
internal sealed class PixelBuffer : Binding
{
    private int count;
    private readonly bool isQuoted;

    public PixelBuffer(object value, bool quoted) : base(value, BsonType.String)
    {
        isQuoted = quoted;
    }

    public int Count()
    {
        return count;
    }

    public void Count(int value)
    {
        count = value;
    }

    public bool IsQuoted()
    {
        return isQuoted;
    }
}

/// <summary>
/// Color transform described by a 4 by 5 matrix. Factory methods set kind: 0 for a caller's jagged
/// array, 1 for saturation, 2 for hue rotation and 3 for grayscale.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class ColorMatrixFilter
{
    [Serialized]
    private float[,] matrix;
    [Serialized]
    private Bitmap bitmap;
    /// <summary>
    /// Set by whichever factory is used; a default-constructed filter keeps 0 and a null matrix.
    /// </summary>
    [Serialized]
    private int kind;

    public ColorMatrixFilter()
    {
    }

    /// <summary>
    /// One array shared by every grayscale filter, so a change made through GetMatrix on one filter
    /// shows up in all of them. Only the fourth row is filled, with weights that sum to 1 (0.2125 +
    /// 0.7154 + 0.0721).
    /// </summary>
    private static float[,] grayscaleMatrix = new float[,]
    {
        { 0f, 0f, 0f, 0f, 0f },
        { 0f, 0f, 0f, 0f, 0f },
        { 0f, 0f, 0f, 0f, 0f },
        { 0.2125f, 0.7154f, 0.0721f, 0f, 0f }
    };

    public static ColorMatrixFilter FromJagged(float[][] values)
    {
        // Any shape other than exactly 4 rows of 5 yields an empty filter (kind 0, null matrix)
        // instead of throwing. Valid input also gets kind 0, so only the matrix tells the two
        // apart.
        if (values == null || values.Length != 4)
        {
            return new ColorMatrixFilter();
        }
        // Values are copied, so later changes to the caller's arrays don't reach the filter.
        float[,] result = new float[4, 5];
        for (int i = 0; i < 4; i++)
        {
            float[] row = values[i];
            if (row == null || row.Length != 5)
            {
                return new ColorMatrixFilter();
            }
            for (int j = 0; j < 5; j++)
            {
                result[i, j] = row[j];
            }
        }
        return new ColorMatrixFilter { kind = 0, matrix = result };
    }

    public Bitmap GetBitmap()
    {
        return bitmap;
    }

    public static ColorMatrixFilter CreateGrayscale()
    {
        return new ColorMatrixFilter { kind = 3, matrix = grayscaleMatrix };
    }

    public int GetKind()
    {
        return kind;
    }

    public float[,] GetMatrix()
    {
        return matrix;
    }

    /// <summary>
    /// Each row's weights sum to 1 for any saturation: 0.213 + 0.715 + 0.072, plus saturation times
    /// (0.787 - 0.715 - 0.072), which is 0. At saturation 1 the color rows become the identity; at
    /// 0 every row is 0.213, 0.715, 0.072, so all channels receive the same weighted value.
    /// </summary>
    public static ColorMatrixFilter CreateSaturation(float saturation)
    {
        ColorMatrixFilter filter = new ColorMatrixFilter();
        filter.kind = 1;
        filter.matrix = new float[,]
        {
            { 0.213f + 0.787f * saturation, 0.715f - 0.715f * saturation, 0.072f - 0.072f * saturation, 0f, 0f },
            { 0.213f - 0.213f * saturation, 0.715f + 0.285f * saturation, 0.072f - 0.072f * saturation, 0f, 0f },
            { 0.213f - 0.213f * saturation, 0.715f - 0.715f * saturation, 0.072f + 0.928f * saturation, 0f, 0f },
            { 0f, 0f, 0f, 1f, 0f }
        };
        return filter;
    }

    public void Apply(Bitmap image)
    {
    }

    /// <summary>
    /// The angle is in radians, as Math.Cos and Math.Sin expect. At angle 0, cos is 1 and sin is 0,
    /// so the 3 by 3 block reduces to the identity and colors are unchanged; the fourth row keeps
    /// alpha at 1.
    /// </summary>
    public static ColorMatrixFilter CreateHueRotation(float angle)
    {
        ColorMatrixFilter filter = new ColorMatrixFilter();
        filter.kind = 2;
        float cos = (float)Math.Cos((double)angle);
        float sin = (float)Math.Sin((double)angle);
        float m00 = 0.213f + cos * 0.787f - sin * 0.213f;
        float m10 = 0.213f - cos * 0.213f + sin * 0.143f;
        float m20 = 0.213f - cos * 0.213f - sin * 0.787f;
        float m01 = 0.715f - cos * 0.715f - sin * 0.715f;
        float m11 = 0.715f + cos * 0.285f + sin * 0.14f;
        float m21 = 0.715f - cos * 0.715f + sin * 0.715f;
        float m02 = 0.072f - cos * 0.072f + sin * 0.928f;
        float m12 = 0.072f - cos * 0.072f - sin * 0.283f;
        float m22 = 0.072f + cos * 0.928f + sin * 0.072f;
        filter.matrix = new float[,]
        {
            { m00, m01, m02, 0f, 0f },
            { m10, m11, m12, 0f, 0f },
            { m20, m21, m22, 0f, 0f },
            { 0f, 0f, 0f, 1f, 0f }
        };
        return filter;
    }
}

/// <summary>
/// Expands a short list of level values into a 256-entry byte lookup table, stretching the list
/// evenly across 0..255.
/// </summary>
[Configuration((FormatKind)1)]
internal sealed class ToneCurveTable : IDigestSource
{
    [Serialized]
    private int length;
    [Serialized]
    public byte[] table;
    [Serialized]
    public int[] offsets;

    /// <summary>
    /// Leaves offsets null and length 0.
    /// </summary>
    [DefaultConstructor]
    private ToneCurveTable()
    {
    }

    /// <summary>
    /// length is captured from the array here, so replacing offsets later through the public field
    /// doesn't update it.
    /// </summary>
    public ToneCurveTable(int[] offsetTable)
    {
        offsets = offsetTable;
        length = offsetTable.Length;
    }

    /// <summary>
    /// Rebuilds table on every call, replacing the previous array, and then returns it.
    /// </summary>
    [SpecialName]
    public byte[] GetDigest()
    {
        BuildTable();
        return table;
    }

    private void BuildTable()
    {
        table = new byte[256];
        for (int i = 0; i <= 255; i++)
        {
            // The index is floor(i * length / 255). With 4 entries, i = 64 gives 1 (from 1.004),
            // 127 gives 1, 128 gives 2, and 255 gives 4, which the clamp below turns into 3.
            int index = (int)Math.Floor((double)(i * length / 255f));
            // Only i = 255 reaches length, and clamping keeps it on the last entry. An empty
            // offsets array would be indexed at -1 here, so at least one entry is required.
            if (index == length)
            {
                index = length - 1;
            }
            // Each offset is narrowed to a byte; in an unchecked context, values outside 0..255
            // keep only their low 8 bits.
            table[i] = (byte)offsets[index];
        }
    }
}

/// <summary>
/// Creates a PngImage only for PngOptions; any other options type, including null, gives null.
/// </summary>
internal sealed class PngImageCreator : SelneNo.IImageCreator
{
    public PngImageCreator()
    {
    }

    public SelneNo.Image Create(SelneNo.StreamContainer stream, SelneNo.ImageOptionsBase options, int width, int height)
    {
        SelneNo.Image image = null;
        SelneNo.ImageOptions.PngOptions pngOptions = options as SelneNo.ImageOptions.PngOptions;
        if (pngOptions != null)
        {
            image = new SelneNo.FileFormats.Png.PngImage(pngOptions, width, height);
        }
        return image;
    }
}

/// <summary>
/// Reads bits one at a time from a byte array: most significant bit first by default, least
/// significant bit first when reverseBitOrder is set.
/// </summary>
internal sealed class BitReader
{
    private byte[] data;
    private int position;
    /// <summary>
    /// false reads each byte from bit 7 down through ReadBitFromHigh; true reads from bit 0 up
    /// through ReadBitFromLow.
    /// </summary>
    private bool reverseBitOrder;
    private int currentByte;
    private int bitIndex;

    public BitReader(byte[] buffer, bool reverseBitOrder)
    {
        data = buffer;
        this.reverseBitOrder = reverseBitOrder;
        // The start value makes the first read step out of range (to -1 or 8), which loads the
        // byte at position.
        bitIndex = reverseBitOrder ? 7 : 0;
    }

    public BitReader(byte[] buffer) : this(buffer, false) { }

    /// <summary>
    /// Byte offset of the next byte to load; once a byte is partly read, this already points past
    /// it.
    /// </summary>
    public int Position() { return position; }

    /// <summary>
    /// Accepts 0 through data.Length, so the end position is allowed but the next read there
    /// throws. The bit index is reset, so the next read starts on a fresh byte at this offset.
    /// </summary>
    public void Position(int byteOffset)
    {
        if (byteOffset < 0) throw new ArgumentException(StringTable.GetString(1523052820));
        if (byteOffset > data.Length) throw new ArgumentException(StringTable.GetString(1523052963));
        position = byteOffset;
        bitIndex = reverseBitOrder ? 7 : 0;
    }

    public bool ReadBit() { return (!reverseBitOrder) ? ReadBitFromHigh() : ReadBitFromLow(); }

    /// <summary>
    /// The first bit read ends up highest. With the default order and byte 0xB0 (1011 0000),
    /// ReadBits(3) reads 1, 0, 1 and returns 5. A count of 0 returns 0, and counts above 32 push
    /// the earliest bits out of the int.
    /// </summary>
    public int ReadBits(int bitCount)
    {
        int result = 0;
        for (int i = bitCount - 1; i >= 0; i--)
        {
            result <<= 1;
            if (ReadBit()) result |= 1;
        }
        return result;
    }

    private bool ReadBitFromHigh()
    {
        bitIndex--;
        // Reading past the end of data throws IndexOutOfRangeException from the array access.
        if (bitIndex < 0) { currentByte = (int)data[position]; position++; bitIndex = 7; }
        var mask = (byte)(1 << bitIndex);
        return (currentByte & mask) == mask;
    }

    private bool ReadBitFromLow()
    {
        bitIndex++;
        if (bitIndex > 7) { currentByte = (int)data[position]; position++; bitIndex = 0; }
        var mask = (byte)(1 << bitIndex);
        return (currentByte & mask) == mask;
    }
}

/// <summary>
/// Writes a signature entry for a page area as a set of keyed values, followed by the description
/// from its DocumentProperties2.
/// </summary>
internal sealed class Signature : ContentBlock, IDictionaryWriter
{
    private readonly DocumentProperties2 properties;
    private readonly Page2 page;
    /// <summary>
    /// The RectangleF.Empty initializer is always replaced by the area passed to the constructor.
    /// </summary>
    private readonly RectangleF bounds = RectangleF.Empty;

    internal Signature(RenderContext3 context, RectangleF area, Page2 targetPage) : base(context)
    {
        bounds = area;
        properties = new DocumentProperties2(context);
        page = targetPage;
    }

    internal DocumentProperties2 GetRenderer() { return properties; }

    /// <summary>
    /// Both dictionaries are ignored; the entry is written exactly as Draw writes it.
    /// </summary>
    void IDictionaryWriter.tnv(IndexTableWriter writer, System.Collections.IDictionary first, System.Collections.IDictionary second)
    {
        Draw(writer);
    }

    public override void Draw(IndexTableWriter writer)
    {
        // The calls run in a fixed order: linked object and entry, aslk, the keyed values, then
        // asll and WriteFooter. Only after that does properties write its description, so its
        // output follows this entry.
        writer.aslx(GetLinkedObject());
        writer.WriteEntry(this);
        writer.aslk();
        writer.aslm(StringTable.GetString(1522540900), StringTable.GetString(1522540645));
        writer.aslm(StringTable.GetString(1522540648), StringTable.GetString(1522540633));
        writer.aslm(StringTable.GetString(1522540598), StringTable.GetString(1522555147));
        writer.aslm(StringTable.GetString(1522540980), StringTable.GetString(1522551904));
        writer.aslm(StringTable.GetString(1522540600), 132);
        writer.aslm(StringTable.GetString(1522540579), bounds);
        // Properties and page are written through their ayyh results rather than inline.
        writer.aslm(StringTable.GetString(1522541539), properties.ayyh());
        writer.aslm(StringTable.GetString(1522540623), page.ayyh());
        writer.aslo(StringTable.GetString(1522540569), StringTable.GetString(1522551893));
        writer.asll();
        writer.WriteFooter();
        properties.WriteDescription(writer);
    }
}

/// <summary>
/// Exception for malformed data; both constructors only forward to ProcessingException3.
/// </summary>
internal sealed class DataFormatException : ProcessingException3
{
    public DataFormatException(string message) : base(message) { }
    public DataFormatException(string message, Exception innerException) : base(message, innerException) { }
}

/// <summary>
/// Style property resolver whose only named entry and whose default both map to auaf, with extra
/// rules for hidden scopes and negative numbers.
/// </summary>
internal sealed class TextStyleDefaults : TokenResolver
{
    /// <summary>
    /// Shared by all instances and filled once by the static constructor.
    /// </summary>
    private static NamedDictionary<ValueCodeBase> entries;

    static TextStyleDefaults()
    {
        entries = new NamedDictionary<ValueCodeBase>();
        entries.czgu(StringTable.GetString(1522927038), CssValues.CssValueSet.auaf);
    }

    public TextStyleDefaults() { }

    [SpecialName]
    public override string GetName()
    {
        return StringTable.GetString(1522935861);
    }

    [SpecialName]
    public override CssProperty2 GetLineSpacing()
    {
        return CssProperty2.LineHeight;
    }

    [SpecialName]
    public override bool IsAutoSized()
    {
        return true;
    }

    public override ValueCodeBase GetDefault()
    {
        return CssValues.CssValueSet.auaf;
    }

    public override NamedDictionary<ValueCodeBase> GetEntries()
    {
        return entries;
    }

    /// <summary>
    /// Base resolution runs first; when the scope hides this index and the result's code is 2, the
    /// default auaf is returned instead.
    /// </summary>
    public override ValueCodeBase ResolveValue(StyleNode node, StyleResolver resolver, string text, StyleScope scope, ValueCodeBase inherited, int index)
    {
        ValueCodeBase resolved = base.ResolveValue(node, resolver, text, scope, inherited, index);
        if (scope.IsHidden(index) && ((TypedRecord)(object)resolved).GetCode2() == 2)
        {
            return CssValues.CssValueSet.auaf;
        }
        return resolved;
    }

    /// <summary>
    /// aubt is replaced by GetDefault's value; other results pass through unchanged unless they
    /// fail the numeric check below.
    /// </summary>
    public override ValueCodeBase ResolveToken(INodeTree tree, StyleResolver resolver)
    {
        ValueCodeBase resolved = base.ResolveToken(tree, resolver);
        if (resolved == CssValues.CssValueSet.aubt)
        {
            return GetDefault();
        }
        ColorData number = resolved as ColorData;
        // Only IndexedValue2 and NumericValue results are range checked: a negative value throws
        // the invalid error built from its serialized text, while 0 passes.
        if (number != null && (number is IndexedValue2 || number is NumericValue))
        {
            if (number.GetFloat(number.GetCode2()) < 0f)
            {
                throw ErrorFactory.CreateInvalidError(number.Serialize());
            }
        }
        return resolved;
    }
}
