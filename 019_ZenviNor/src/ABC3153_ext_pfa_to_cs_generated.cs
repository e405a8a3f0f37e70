/// <summary>
/// Defines small EMF+ record types and the code that reads, writes, compares and applies them.
/// Readers pull fields from a BinaryReader in a fixed order and check declared counts against the
/// bytes left in seekable streams before reading arrays. The object writer picks a serializer by
/// object type and checks that it wrote no more than the declared size. Other classes blend pen and
/// destination colors with the binary raster operations, turn a pen record's flag bits into pen
/// settings, and round-trip a Stack through a list so its order is kept.
/// </summary>
internal sealed class WrappedException : System.Exception
{
    private readonly ErrorCode errorCode;
    internal WrappedException(ErrorCode code, string message, System.Exception innerException)
        : base(message, innerException)
    {
        errorCode = code;
    }
    internal ErrorCode GetContext()
    {
        return errorCode;
    }
    internal static WrappedException Wrap(System.Exception innerException)
    {
        // The error code is left at its default value; the caller's exception is kept as the inner
        // exception.
        ErrorCode code = default(ErrorCode);
        string message = ResourceStrings2.GetString(-923755081);
        return new WrappedException(code, message, innerException);
    }
}

internal sealed class RecordReader20 : RecordReaderBase
{
    internal override bool ReadFrom(ref ShapeRecord5 record, System.IO.Stream stream)
    {
        IndexedRecord6 indexed = new IndexedRecord6(record);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        // The count is read as a signed 16-bit value and stored on the record before it is used as
        // a length.
        indexed.SetIndex(reader.ReadInt16());
        // A negative Int16 becomes a huge uint here; for example -1 becomes 4294967295, which
        // fails the length check below on seekable streams.
        uint count = (uint)indexed.GetIndex();
        // The check compares the item count with the bytes left, so a count larger than what
        // remains throws before any array is allocated; unseekable streams skip the check.
        if (stream.CanSeek && count > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }

        indexed.SetItems(RecordArrayReader.ReadBrushArray(count, reader));
        // The caller's ref record is replaced by the indexed wrapper, so the caller sees the new
        // type.
        record = indexed;
        return true;
    }
}

internal sealed class ObjectRecord6 : ObjectBase2
{
    private int id;
    private DriverStringOptions format;
    private int length;
    private FloatPair[] points;
    private short[] indices;
    private uint checksum;
    private AffineTransform3 transform;
    private string label;
    internal byte GetKind()
    {
        // Kind is kept in the base class's flags byte, not in a field of this class.
        return GetFlagsByte();
    }
    internal void SetKind(byte value)
    {
        SetFlagsByte(value);
    }
    internal int GetId()
    {
        return id;
    }
    internal void SetId(int value)
    {
        id = value;
    }
    public DriverStringOptions GetFormat()
    {
        return format;
    }
    public void SetFormat(DriverStringOptions value)
    {
        format = value;
    }
    public int GetLength()
    {
        return length;
    }
    public void SetLength(int value)
    {
        length = value;
    }
    public FloatPair[] GetPoints()
    {
        return points;
    }
    public void SetPoints(FloatPair[] value)
    {
        points = value;
    }
    public short[] GetIndices()
    {
        return indices;
    }
    public void SetIndices(short[] value)
    {
        indices = value;
    }
    public string GetLabel()
    {
        return label;
    }
    public void SetLabel(string value)
    {
        label = value;
    }
    public bool GetExtended()
    {
        // Extended is bit 15 of the base flags, which it shares with the kind byte.
        return HasFlag(15);
    }
    public void SetExtended(bool value)
    {
        SetFlag(15, value);
    }
    public uint GetChecksum()
    {
        return checksum;
    }
    public void SetChecksum(uint value)
    {
        checksum = value;
    }
    public AffineTransform3 GetTransform()
    {
        return transform;
    }
    public void SetTransform(AffineTransform3 value)
    {
        transform = value;
    }
    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923732161);
        object[] args = new object[11];
        args[0] = base.ToString();
        args[1] = GetKind();
        args[2] = GetId();
        args[3] = GetFormat();
        args[4] = GetLength();
        args[5] = GetPoints();
        args[6] = GetIndices();
        args[7] = GetLabel();
        args[8] = GetExtended();
        args[9] = GetChecksum();
        args[10] = GetTransform();
        return string.Format(format, args);
    }
    /// <summary>
    /// Compares id, format, length, both arrays element by element, checksum, transform and label;
    /// kind and the extended flag are not part of this comparison.
    /// </summary>
    protected bool IsEqualTo(ObjectRecord6 other)
    {
        if (id != other.id)
        {
            return false;
        }

        if (format != other.format)
        {
            return false;
        }

        // Transform uses object.Equals, so two null transforms count as equal.
        if (length == other.length && TextLayout2.ArraysEqual<FloatPair>(points, other.points) && TextLayout2.ArraysEqual<short>(indices, other.indices) && checksum == other.checksum && object.Equals(transform, other.transform))
        {
            return string.Equals(GetLabel(), other.GetLabel());
        }

        return false;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        // Requiring the exact runtime type keeps Equals symmetric with subclasses before the cast
        // below.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsEqualTo((ObjectRecord6)obj);
    }
    public override int GetHashCode()
    {
        // Each field is folded in with multiply by 397 and XOR; null arrays, a null transform and
        // a null label add nothing beyond the fold.
        int hash = id * 397;
        int withFormat = (hash ^ (int)format) * 397;
        int withLength = (withFormat ^ length) * 397;
        int pointsHash = ArrayHelper.GetArrayHashCode(points);
        return ((((withLength ^ pointsHash) * 397 ^ ArrayHelper.GetArrayHashCode(indices)) * 397 ^ (int)checksum) * 397 ^ (transform != null ? transform.GetHashCode() : 0)) * 397 ^ (GetLabel() != null ? GetLabel().GetHashCode() : 0);
    }
}

internal sealed class ObjectRecordWriter3 : ValueSerializer3
{
    internal override void Write2(PacketHeader3 header, System.IO.Stream stream)
    {
        EmfPlusRecord record = (EmfPlusRecord)header;
        System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream);
        int declaredSize, writerSize;
        ItemPair images = null;
        // Dual-mode records write the raw count and payload and return early, so the size check at
        // the end does not apply to them.
        if (record.IsDualMode())
        {
            writer.Write(record.GetCount());
            writer.Write(record.GetPayload());
            return;
        }

        // The record's Offset is taken as the declared size of the object data; the overrun check
        // at the end compares against it.
        declaredSize = record.Offset;
        writerSize = declaredSize;
        // The start position is saved so the bytes written by the chosen serializer can be
        // measured afterwards.
        long start = stream.Position;
        EmfObjectType objectType = record.GetStyle();
        int written;
        switch (objectType)
        {
            case EmfObjectType.ObjectTypeInvalid:
                throw new CorruptDataException(ResourceStrings2.GetString(-923686247));
            case EmfObjectType.ObjectTypeBrush:
                new BrushWriter3(writerSize).WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypePen:
                new LengthPrefixedWriter2(writerSize).WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypePath:
                new BodySerializer().WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypeRegion:
                new RegionObject().WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypeImage:
                // The images argument is still null at this point, and the image writer gets both
                // the declared and the writer size.
                new ImageDataWriter3(images, declaredSize, writerSize).WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypeFont:
                new BinaryRecordWriter2().WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypeStringFormat:
                new TableRecordWriter().WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypeImageAttributes:
                new RecordSerializer17().WriteTo(record.GetData(), writer);
                break;
            case EmfObjectType.ObjectTypeCustomLineCap:
                new CapWriter().WriteTo(record.GetData(), writer);
                break;
            default:
                string message = ResourceStrings2.GetString(-923686335);
                // The style is cast to a byte before its number is added to the message, so the
                // message shows the low 8 bits of the type.
                int type = (byte)record.GetStyle();
                throw new CorruptDataException(message + type.ToString());
        }

        // If the declared size is 40 and the serializer writes 44 bytes, this gives 44 and the
        // check throws; those bytes are already in the stream when it does.
        written = (int)(stream.Position - start);
        if (written > declaredSize)
        {
            throw new CorruptDataException(ResourceStrings2.GetString(-923686363));
        }
    }
}

internal sealed class ContainerRecordReader : FrameReader
{
    internal override bool TryReadFrame(ref FileCacheKey record, System.IO.Stream stream)
    {
        System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
        ShapeDescriptor shape = new ShapeDescriptor(record);
        shape.SetBrush((GridBox)new QuadIntReader().ReadEntity(reader));
        shape.SetWidth(reader.ReadUInt32());
        shape.SetHeight(reader.ReadUInt32());
        if (stream.CanSeek && (long)shape.GetWidth() * 4 > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }

        shape.SetCoordinates(BinaryReadHelpers.ReadUInt32Array(shape.GetWidth(), reader));
        if (stream.CanSeek && shape.GetHeight() > stream.Length - stream.Position)
        {
            throw new System.IO.EndOfStreamException();
        }

        shape.SetSegments(RecordArrayReader.ReadBrushArray(shape.GetHeight(), reader));
        record = shape;
        return true;
    }
}

internal sealed class RasterOperation2 : RecordHandlerBase2
{
    private IntHolder2 target;
    private AffineMatrix8 matrix;
    public IntHolder2 GetTarget()
    {
        return target;
    }
    public void SetTarget(IntHolder2 value)
    {
        target = value;
    }
    internal static int ApplyRasterOp(int penColor, int destinationColor, RasterOp operation, int fallbackColor)
    {
        // A zero pen color or R2_NOP leaves the destination unchanged and skips the alpha forcing
        // below.
        if (penColor == 0 || operation == RasterOp.R2_NOP)
        {
            return destinationColor;
        }

        // A zero destination is replaced by the fallback color, or by a fixed constant if the
        // fallback is also zero, so the bitwise operations never run on an all-zero destination.
        int effective = destinationColor == 0 ? fallbackColor != 0 ? fallbackColor : 854796 : destinationColor;
        destinationColor = effective;
        // Starting from the pen color means any operation without its own case returns the pen
        // color unchanged.
        uint result = (uint)penColor;
        switch (operation)
        {
            case RasterOp.R2_BLACK:
                // 0xFF000000 is opaque black in ARGB.
                result = 4278190080u;
                break;
            case RasterOp.R2_NOTMERGEPEN:
                // OR with -16777216 (0xFF000000) forces the alpha byte to 0xFF after the bitwise
                // mix, so the result is always opaque.
                result = (uint)(~(destinationColor | penColor) | -16777216);
                break;
            case RasterOp.R2_MASKNOTPEN:
                result = (uint)(destinationColor & ~penColor | -16777216);
                break;
            case RasterOp.R2_NOTCOPYPEN:
                result = (uint)(~penColor | -16777216);
                break;
            case RasterOp.R2_MASKPENNOT:
                result = (uint)(~destinationColor & penColor | -16777216);
                break;
            case RasterOp.R2_NOT:
                result = (uint)(~destinationColor | -16777216);
                break;
            case RasterOp.R2_XORPEN:
                // Example: pen 0x00FF0000 and destination 0x0000FF00 give 0x00FFFF00, and with
                // alpha forced the result is 0xFFFFFF00, which is -256 as an int.
                result = (uint)(destinationColor ^ penColor | -16777216);
                break;
            case RasterOp.R2_NOTMASKPEN:
                result = (uint)(~(destinationColor & penColor) | -16777216);
                break;
            case RasterOp.R2_MASKPEN:
                result = (uint)(destinationColor & penColor | -16777216);
                break;
            case RasterOp.R2_NOTXORPEN:
                result = (uint)(~(destinationColor ^ penColor) | -16777216);
                break;
            case RasterOp.R2_MERGENOTPEN:
                result = (uint)(destinationColor | ~penColor | -16777216);
                break;
            case RasterOp.R2_COPYPEN:
                // Copy-pen returns the pen color as it is, without forcing the alpha byte.
                result = (uint)penColor;
                break;
            case RasterOp.R2_MERGEPENNOT:
                result = (uint)(~destinationColor | penColor | -16777216);
                break;
            case RasterOp.R2_MERGEPEN:
                result = (uint)(destinationColor | penColor | -16777216);
                break;
            case RasterOp.R2_WHITE:
                result = uint.MaxValue;
                break;
        }

        return (int)result;
    }
}

internal sealed class PayloadReader10 : RecordParserBase
{
    internal override KindedBase ReadPayload(System.IO.BinaryReader reader)
    {
        RankedValue value = new RankedValue();
        // The leading Int32 is the declared byte size of the path payload that follows.
        value.SetRank(reader.ReadInt32());
        long start = reader.BaseStream.Position;
        value.SetValue((EntityRecord3)new PathRecordReader().ReadPayload(reader));
        // If the declared size is 16 but the path reader consumed 20 bytes, this throws; reading
        // less than declared is allowed and the leftover bytes are not skipped.
        if ((int)(reader.BaseStream.Position - start) > value.GetRank())
        {
            throw new CorruptDataException(ResourceStrings2.GetString(-923686363));
        }

        return value;
    }
}

internal sealed class KeyedRecord : ChangeNotifier3
{
    private LanguageId key;
    internal LanguageId GetKey()
    {
        return key;
    }
    internal void SetKey(LanguageId value)
    {
        key = value;
    }
    protected bool IsKeyEqual(KeyedRecord other)
    {
        return key == other.key;
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsKeyEqual((KeyedRecord)obj);
    }
    public override int GetHashCode()
    {
        // The hash is the key cast to short, so equal keys give equal hashes.
        return (short)key;
    }
    internal override int GetKind()
    {
        return 2;
    }
}

internal sealed class RecordWriter27 : BinaryPayloadWriter
{
    internal override bool WriteBody(FileCacheKey record, System.IO.BinaryWriter writer)
    {
        // The common header has to be written before the handle's matrix so the fields come out in
        // record order.
        BinaryPayloadWriter.WriteHeader(record, writer);
        HandleRecord handleRecord = (HandleRecord)record;
        new MatrixSerializer().WriteBinary(writer, handleRecord.GetHandle());
        return true;
    }
}

internal sealed class NameWriter : StrategyBase
{
    protected override void ApplyCore(PacketHeader3 record, RenderState11 state)
    {
        TransformRecord2 transformRecord = (TransformRecord2)record;
        // The record's target is turned into a matrix and replaces the state's world transform
        // rather than being multiplied into it.
        state.SetWorldTransform(transformRecord.GetTarget().ToMatrix());
    }
}

internal sealed class PenRecord2 : HandleHolder3
{
    private int reserved;
    private FillSpec header;
    private BrushDefinition data;
    internal int GetReserved()
    {
        return reserved;
    }
    internal void SetReserved(int value)
    {
        // Only zero is accepted; any other value throws before the field is changed.
        if (value != 0)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923733547));
        }

        reserved = value;
    }
    public FillSpec GetHeader()
    {
        return header;
    }
    public void SetHeader(FillSpec value)
    {
        header = value;
    }
    public BrushDefinition GetData()
    {
        return data;
    }
    public void SetData(BrushDefinition value)
    {
        data = value;
    }
    public override string ToString()
    {
        string format = ResourceStrings2.GetString(-923733542);
        object[] args = new object[4];
        args[0] = base.ToString();
        args[1] = reserved;
        args[2] = header;
        args[3] = data;
        return string.Format(format, args);
    }
    protected bool IsSameAs(PenRecord2 other)
    {
        // The base class's handle must match before the reserved value, header and data are
        // compared.
        if (!HandleEquals(other))
        {
            return false;
        }

        if (reserved != other.reserved)
        {
            return false;
        }

        return object.Equals(header, other.header) && object.Equals(data, other.data);
    }
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (this == obj)
        {
            return true;
        }

        if (obj.GetType() != GetType())
        {
            return false;
        }

        return IsSameAs((PenRecord2)obj);
    }
    public override int GetHashCode()
    {
        int hash = base.GetHashCode() * 397;
        int withReserved = (hash ^ reserved) * 397;
        int headerHash = header != null ? header.GetHashCode() : 0;
        return (withReserved ^ headerHash) * 397 ^ (data != null ? data.GetHashCode() : 0);
    }
    internal override int GetKind()
    {
        int size = 8;
        // The result is 8 plus the header's and data's GetKind values; both must be set, or the
        // calls on a null header or data will throw.
        return size + GetHeader().GetKind() + GetData().GetKind();
    }
    public Pen4 BuildPen()
    {
        // The pen starts from the brush built by the data and the width taken from the header;
        // each flag bit below then turns on one optional setting.
        Pen4 pen = new Pen4(GetData().CreateBrush());
        pen.SetWidth(GetHeader().GetOpacity());
        StyleRecord2 style = GetHeader().GetTransform();
        // Bit 128 means a dash offset is present.
        if (((int)GetHeader().GetFillStyle() & 128) != 0)
        {
            pen.SetDashOffset(style.GetSpacing());
        }

        if (((int)GetHeader().GetFillStyle() & 1) != 0)
        {
            // Bit 1 carries a transform matrix for the pen geometry.
            pen.SetGeometry(style.GetFill().ToMatrix());
        }

        if (((int)GetHeader().GetFillStyle() & 2) != 0)
        {
            // Bits 2 and 4 choose the start and end caps, and the raw values are cast to the cap
            // enum.
            pen.SetStartCap((LineCap3)style.GetStroke());
        }

        if (((int)GetHeader().GetFillStyle() & 4) != 0)
        {
            pen.SetEndCap((LineCap3)style.GetShadow());
        }

        if (((int)GetHeader().GetFillStyle() & 8) != 0)
        {
            // Bit 8 sets the line join and bit 16 the miter limit.
            pen.SetLineJoin((LineJoinStyle)style.GetFont());
        }

        if (((int)GetHeader().GetFillStyle() & 16) != 0)
        {
            pen.SetMiterLimit(style.GetOpacity());
        }

        if (((int)GetHeader().GetFillStyle() & 512) != 0)
        {
            pen.SetBrush((LineJoin3)style.GetTransform());
        }

        if (((int)GetHeader().GetFillStyle() & 1024) != 0)
        {
            // Bit 1024 supplies a compound array.
            pen.SetCompoundArray(style.GetEffect().buzp());
        }

        if (((int)GetHeader().GetFillStyle() & 32) != 0)
        {
            // Bit 32 sets a dash style from the record; bit 256 is checked after it, so when both
            // are set the custom pattern wins.
            pen.SetDashStyle((LineDashStyle)style.GetAlignment());
        }

        if (((int)GetHeader().GetFillStyle() & 256) != 0)
        {
            pen.SetDashStyle(LineDashStyle.Custom);
            pen.SetDashPattern(style.GetClip().cbch());
        }

        if (((int)GetHeader().GetFillStyle() & 64) != 0)
        {
            // Bit 64 sets the dash cap.
            pen.SetDashCap((ArcStyle)style.GetLayout());
        }

        if (((int)GetHeader().GetFillStyle() & 2048) != 0)
        {
            // Bits 2048 and 4096 set the start and end arrows built from the record's border and
            // margin data.
            pen.SetStartArrow(style.GetBorder().evxy().ennf());
        }

        if (((int)GetHeader().GetFillStyle() & 4096) != 0)
        {
            pen.SetEndArrow(style.GetMargin().cwuq().ennf());
        }

        return pen;
    }
}

internal sealed class EndOfFileRecord : EndOfFileBase
{
    internal EndOfFileRecord()
    {
        // The record type tag is set when the object is built, so a new end-of-file record already
        // carries its type.
        SetTag(EmfPlusRecordType.EmfPlusEndOfFile);
    }
    internal override short Flags
    {
        get
        {
            return base.Flags;
        }
        set
        {
            // The end-of-file record accepts only zero flags; any other value throws and the base
            // flags stay as they were.
            if (value != 0)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-922809761));
            }

            base.Flags = value;
        }
    }
}

internal sealed class StackConverter<T> : CollectionSerializer2<T, System.Collections.Generic.Stack<T>>
{
    protected override int GetCount(System.Collections.Generic.Stack<T> stack)
    {
        if (stack == null)
        {
            return 0;
        }

        return stack.Count;
    }
    /// <summary>
    /// A Stack enumerates from top to bottom, so items are produced top-first; a null stack
    /// produces nothing, the same as a count of zero.
    /// </summary>
    protected override System.Collections.Generic.IEnumerable<object> GetItems(System.Collections.Generic.Stack<T> stack)
    {
        if (stack == null)
        {
            yield break;
        }

        foreach (T item in stack)
        {
            yield return item;
        }
    }
    /// <summary>
    /// Items are collected in a list first, because pushing them straight onto a stack in read
    /// order would reverse them.
    /// </summary>
    protected override object CreateCollection(int capacity)
    {
        System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>(capacity);
        return list;
    }
    protected override void AddItem(object collection, T item)
    {
        System.Collections.Generic.List<T> list = (System.Collections.Generic.List<T>)collection;
        list.Add(item);
    }
    protected override System.Collections.Generic.Stack<T> FinishCollection(object collection)
    {
        System.Collections.Generic.List<T> list = (System.Collections.Generic.List<T>)collection;
        System.Collections.Generic.Stack<T> stack = new System.Collections.Generic.Stack<T>(list.Count);
        // Pushing from the last item back to the first puts the first item read on top. For
        // example, A, B, C written top-first are pushed C, B, A, so A is on top again.
        for (int index = list.Count - 1; index >= 0; index--)
        {
            stack.Push(list[index]);
        }

        return stack;
    }
}

internal sealed class HeaderedRecord2 : RecordBase6
{
    private FlaggedRecord page;
    /// <summary>
    /// Entries is a public field filled by ReadFrom; it stays null until a read has been done.
    /// </summary>
    public ColorTable2[] Entries;
    public FlaggedRecord GetPage()
    {
        return page;
    }
    private void SetPage(FlaggedRecord value)
    {
        page = value;
    }
    public HeaderedRecord2 ReadFrom(System.IO.BinaryReader reader)
    {
        FlaggedRecord header;
        header = default(FlaggedRecord);
        // The page header is read through a default instance, and the returned value is the one
        // stored.
        FlaggedRecord readPage = header.ReadFrom(reader);
        SetPage(readPage);
        // The page has to be stored before this call because GetPage() is passed to the entry
        // reader; the false argument is passed as it stands.
        Entries = RecordReader7.ReadRecords(reader, GetPage(), false);
        // Returning this lets the read be chained on a newly created instance.
        return this;
    }
}
