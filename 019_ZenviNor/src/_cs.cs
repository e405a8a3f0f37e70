/*
 * Parsers, writers and holders for records in a CAD and metafile conversion pipeline. One record
 * type collects print filter elements and applies them to a document state. Another reads and
 * writes a bitmap info header. Others read EMF+ packet headers, boolean region pairs and handle
 * values from streams. Entity readers for DWG objects decode OLE2 frames and persistent subentity
 * managers from a bit stream, resolving handles only after every object has been read. The DWG
 * document state holds the tables those readers fill.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZenviNor.FileFormats;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.PersSubentManager;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

/// <summary>
/// Holds up to four filter elements, one per object kind. Each element is stored by WriteValue,
/// applied to the current document state by Accept, and written back by WriteMarker.
/// </summary>
internal sealed class ObjectFilterSet : RecordBase4
{
    private ElementHolder2 textFilter;
    private ElementHolder2 vectorFilter;
    private ElementHolder2 rasterFilter;
    private ElementHolder2 allFilter;

    /// <summary>
    /// Only one branch runs. A text filter alone wins and the others are ignored. Otherwise the
    /// first present of vector, then raster, is applied to its own state. Only when none of those
    /// is set does the all-objects filter go to the text, vector and raster states together. If
    /// nothing is set, no state changes.
    /// </summary>
    public override void Accept(IDocumentState a)
    {
        // The cast fails with InvalidCastException when the state passed in is not an
        // IRecordBuffer.
        IRecordBuffer b = (IRecordBuffer)a;
        if (this.textFilter != null)
        {
            int g = RecordBase4.GetInt(this.textFilter);
            b.GetCurrent().GetTextState().SetFilter((FilterKey)g);
        }
        else
        {
            if (this.vectorFilter != null)
            {
                int i = RecordBase4.GetInt(this.vectorFilter);
                b.GetCurrent().GetVectorState().SetFilter((FilterKey)i);
                return;
            }
            if (this.rasterFilter != null)
            {
                int j = RecordBase4.GetInt(this.rasterFilter);
                b.GetCurrent().GetRasterState().SetFilter((FilterKey)j);
                return;
            }
            if (this.allFilter != null)
            {
                FilterKey c = (FilterKey)RecordBase4.GetInt(this.allFilter);
                b.GetCurrent().GetTextState().SetFilter(c);
                b.GetCurrent().GetVectorState().SetFilter(c);
                b.GetCurrent().GetRasterState().SetFilter(c);
            }
        }
    }

    public override string GetName()
    {
        return RecordBase4.ToHexString(126);
    }

    /// <summary>
    /// The four elements are written in a fixed order, text, vector, raster, all, and the closing
    /// byte comes after them, so a reader sees the elements before the marker.
    /// </summary>
    public override void WriteMarker(ExtendedBinaryWriter a)
    {
        RecordBase4.WriteObject(this.textFilter, a);
        RecordBase4.WriteObject(this.vectorFilter, a);
        RecordBase4.WriteObject(this.rasterFilter, a);
        RecordBase4.WriteObject(this.allFilter, a);
        a.WriteByte(126);
    }

    /// <summary>
    /// Routes the element to a slot by its payload command. A second element with the same command
    /// replaces the first. An element with any other command is dropped.
    /// </summary>
    protected internal override void WriteValue(ElementHolder2 a)
    {
        if (a.GetPayload() == PrintCommand.TextObjects)
        {
            this.textFilter = a;
        }
        if (a.GetPayload() == PrintCommand.VectorObjects)
        {
            this.vectorFilter = a;
        }
        if (a.GetPayload() == PrintCommand.RasterObjects)
        {
            this.rasterFilter = a;
        }
        if (a.GetPayload() == PrintCommand.AllObjectTypes)
        {
            this.allFilter = a;
        }
    }

    public ElementHolder2 GetTextFilter()
    {
        return this.textFilter;
    }

    public void SetTextFilter(ElementHolder2 value)
    {
        this.textFilter = value;
    }

    public ElementHolder2 GetVectorFilter()
    {
        return this.vectorFilter;
    }

    public void SetVectorFilter(ElementHolder2 value)
    {
        this.vectorFilter = value;
    }

    public ElementHolder2 GetRasterFilter()
    {
        return this.rasterFilter;
    }

    public void SetRasterFilter(ElementHolder2 value)
    {
        this.rasterFilter = value;
    }

    public ElementHolder2 GetAllFilter()
    {
        return this.allFilter;
    }

    public void SetAllFilter(ElementHolder2 value)
    {
        this.allFilter = value;
    }
}
/// <summary>
/// Bitmap info header fields in their stored order. WriteTo always emits the 40-byte layout,
/// whatever layout was read.
/// </summary>
internal sealed class BitmapHeader
{
    internal int HeaderSize;
    internal bool IsLegacy;
    internal int Width;
    internal int Height;
    internal ushort ColorPlanes;
    internal ushort BitsPerPixel;
    internal uint DataOffset;
    internal uint PaletteOffset;
    internal int XPixelsPerMeter;
    internal int YPixelsPerMeter;
    internal uint ColorsUsed;
    internal uint ColorsImportant;

    internal BitmapHeader()
    {
        // A new header defaults to the 40-byte layout, matching what WriteTo writes.
        this.HeaderSize = 40;
    }

    /// <summary>
    /// Branches on the leading size field. A 12-byte header holds 16-bit width and height with no
    /// compression or palette fields. A size of 19 is consumed field by field but kept nowhere,
    /// leaving every field except HeaderSize and IsLegacy at its default. Any other size is read as
    /// the 40-byte layout. Bytes past those 40 in a longer header are not skipped here.
    /// </summary>
    internal void ReadFrom(BinaryReader a)
    {
        this.HeaderSize = a.ReadInt32();
        int num = HeaderSize;
        if (num == 12)
        {
            // Switching HeaderSize to 40 keeps WriteTo consistent, since WriteTo writes the full
            // 40-byte layout from these values. The fields missing from the short header stay
            // zero.
            this.HeaderSize = 40;
            this.Width = (int)a.ReadUInt16();
            this.Height = (int)a.ReadUInt16();
            this.ColorPlanes = a.ReadUInt16();
            this.BitsPerPixel = a.ReadUInt16();
            return;
        }
        if (num == 19)
        {
            // These reads advance the stream 36 bytes past the size field without storing
            // anything.
            a.ReadInt32();
            a.ReadInt32();
            a.ReadUInt16();
            a.ReadUInt16();
            a.ReadUInt32();
            a.ReadUInt32();
            a.ReadInt32();
            a.ReadInt32();
            a.ReadUInt32();
            a.ReadUInt32();
            this.IsLegacy = true;
            return;
        }
        this.Width = a.ReadInt32();
        this.Height = a.ReadInt32();
        this.ColorPlanes = a.ReadUInt16();
        this.BitsPerPixel = a.ReadUInt16();
        this.DataOffset = a.ReadUInt32();
        this.PaletteOffset = a.ReadUInt32();
        this.XPixelsPerMeter = a.ReadInt32();
        this.YPixelsPerMeter = a.ReadInt32();
        this.ColorsUsed = a.ReadUInt32();
        this.ColorsImportant = a.ReadUInt32();
    }

    internal void WriteTo(BinaryWriter a)
    {
        // Byte count: size 4, width 4, height 4, planes 2, bits 2, then six 4-byte fields make 24,
        // for 40 in all. The unsigned fields are cast to signed types of the same width, so their
        // bit patterns are written unchanged.
        a.Write(this.HeaderSize);
        a.Write(Width);
        a.Write(Height);
        a.Write((short)this.ColorPlanes);
        a.Write((short)this.BitsPerPixel);
        a.Write((int)this.DataOffset);
        a.Write((int)this.PaletteOffset);
        a.Write(this.XPixelsPerMeter);
        a.Write(this.YPixelsPerMeter);
        a.Write((int)this.ColorsUsed);
        a.Write((int)this.ColorsImportant);
    }

    /// <summary>
    /// Returns how many bytes follow the header before the pixel data. At 32 bits per pixel this is
    /// 12 when DataOffset is 3, otherwise 0. At 24 bits it is 0. At other depths it is four bytes
    /// per palette entry. For example, 8 bpp with ColorsUsed 0 gives 256 * 4 = 1024 bytes, and 4
    /// bpp with ColorsUsed 10 gives 40.
    /// </summary>
    internal int ComputeDataSize()
    {
        if (this.BitsPerPixel == 32)
        {
            if (this.DataOffset == 3u)
            {
                return 12;
            }
            return 0;
        }
        if (this.BitsPerPixel == 24)
        {
            return 0;
        }
        // The shift is only meaningful for small depths. At 16 bpp with ColorsUsed 0 it yields
        // 65536 * 4 = 262144.
        return (this.ColorsUsed != 0u ? (int)this.ColorsUsed : 1 << this.BitsPerPixel) * 4;
    }
}
/// <summary>
/// An element tagged with a print command and carrying two integer indices. The constructor sets
/// the inherited payload, so WriteValue-style routing by GetPayload sees the command passed in.
/// </summary>
internal sealed class ObjectTypeEntry : ElementHolder2
{
    private int firstIndex;

    private int secondIndex;

    public ObjectTypeEntry(ConvertContext a, PrintCommand b, int c, int d) : base(a)
    {
        this.payload = b;
        this.firstIndex = c;
        this.secondIndex = d;
    }

    public int GetFirstIndex()
    {
        return this.firstIndex;
    }

    public void SetFirstIndex(int value)
    {
        this.firstIndex = value;
    }

    public int GetSecondIndex()
    {
        return this.secondIndex;
    }

    public void SetSecondIndex(int value)
    {
        this.secondIndex = value;
    }
}
internal class ObjectNameSource : PropertyBag
{
    internal override string GetName()
    {
        return ResourceStrings2.GetString(-923452484);
    }
}
/// <summary>
/// Builds a path from the related line segments after projecting each endpoint for the given
/// observer. X and Y come from the projected coordinates and Z from the depth.
/// </summary>
internal class EdgeBoundaryBuilder : ObserverEvaluator
{
    internal override NodeBase5 Evaluate(IRelatedItems a, BuildContext b, ObserverPoint c)
    {
        PathGeometry3 path = new PathGeometry3();
        // The foreach casts every related item to LineSegment4, so any other item type throws
        // InvalidCastException.
        foreach (LineSegment4 entity in a.GetRelated())
        {
            double startX = entity.GetStart().GetProjectedX(c);
            double endX = entity.GetEnd().GetProjectedX(c);
            double startY = entity.GetStart().GetProjectedY(c);
            double endY = entity.GetEnd().GetProjectedY(c);
            double startZ = entity.GetStart().GetDepth(c);
            double endZ = entity.GetEnd().GetDepth(c);
            Vector3D2 start = new Vector3D2(startX, startY, startZ);
            Vector3D2 end = new Vector3D2(endX, endY, endZ);
            // Segments whose two ends coincide after projection are skipped. For example, a
            // segment seen end-on adds no degenerate zero-length line.
            if (!start.Equals((object)end))
            {
                path.AddLine(start, end);
            }
        }
        return path;
    }
}
/// <summary>
/// Raw image description: dimensions, pitch, channel count, mode byte and a pixel payload.
/// Serialize turns it into a raster image.
/// </summary>
internal sealed class HeaderRecord : ShallowCloneable
{
    private short width;

    private short height;

    private short pitch;

    private short channelCount;

    private byte mode;

    private byte reserved;

    private byte[] payload;

    internal short GetWidth()
    {
        return this.width;
    }

    internal void SetWidth(short value)
    {
        this.width = value;
    }

    internal short GetHeight()
    {
        return this.height;
    }

    internal void SetHeight(short value)
    {
        this.height = value;
    }

    internal short GetPitch()
    {
        return this.pitch;
    }

    internal void SetPitch(short value)
    {
        this.pitch = value;
    }

    internal short GetChannelCount()
    {
        return this.channelCount;
    }

    internal void SetChannelCount(short value)
    {
        this.channelCount = value;
    }

    internal byte GetMode()
    {
        return this.mode;
    }

    internal void SetMode(byte value)
    {
        this.mode = value;
    }

    internal byte GetReserved()
    {
        return this.reserved;
    }

    internal void SetReserved(byte value)
    {
        this.reserved = value;
    }

    internal byte[] GetPayload()
    {
        return this.payload;
    }

    internal void SetPayload(byte[] value)
    {
        this.payload = value;
    }

    /// <summary>
    /// Writes the record into memory with ImageWriter2 and rewinds to position 0 so that OpenStream
    /// reads from the first byte. The result is cast to RasterImage3, which throws if the opened
    /// image is another type.
    /// </summary>
    internal RasterImage3 Serialize()
    {
        RasterImage3 result;
        using (MemoryStream memoryStream = new MemoryStream())
        {
            BinaryWriter binaryWriter = new BinaryWriter(memoryStream);
            new ImageWriter2().WriteTo(binaryWriter, this);
            memoryStream.Position = 0L;
            result = (RasterImage3)Canvas2.OpenStream(memoryStream);
        }
        return result;
    }
}
internal abstract class StreamHeaderCodec
{
    internal abstract bool ReadInto(ref PacketHeader3 p0, Stream p1);

    /// <summary>
    /// Always reads 12 bytes: a 2-byte type, a 2-byte flag word and two 4-byte values. The return
    /// value only reports whether the type is a known EmfPlusRecordType. Flags, size and offset are
    /// stored either way, so the stream stays aligned to the next record even for an unknown type.
    /// </summary>
    internal static bool ReadHeader(PacketHeader3 a, Stream b)
    {
        bool result = true;
        BinaryReader binaryReader = new BinaryReader(b);
        short tag = (short)binaryReader.ReadUInt16();
        if (Enum.IsDefined(typeof(EmfPlusRecordType), tag))
        {
            a.SetTag((EmfPlusRecordType)tag);
        }
        else
        {
            result = false;
        }
        a.SetFlags(binaryReader.ReadInt16());
        a.SetSize(binaryReader.ReadInt32());
        a.SetOffset(binaryReader.ReadInt32());
        return result;
    }
}
/// <summary>
/// Reads a boolean expression whose two operands are stored back to back. The operation is fixed at
/// construction, so each instance produces one kind of expression.
/// </summary>
internal sealed class PairedEntityReader : RecordParserBase
{
    private readonly BooleanExpression.BooleanOperation operation;

    internal PairedEntityReader(BooleanExpression.BooleanOperation operation)
    {
        this.operation = operation;
    }

    internal override KindedBase ReadPayload(BinaryReader a)
    {
        // The left operand is read first, then the right. Swapping these calls would reverse the
        // operands for non-commutative operations.
        BooleanExpression expression = new BooleanExpression();
        expression.SetLeft((TaggedNode)new RegionNodeReader().ReadPayload(a));
        expression.SetRight((TaggedNode)new RegionNodeReader().ReadPayload(a));
        expression.SetOperation(this.operation);
        return expression;
    }
}
internal sealed class HandleReference : ValueBase3
{
    private ChannelMode handle;

    internal ChannelMode GetHandle()
    {
        return this.handle;
    }

    internal void SetHandle(ChannelMode value)
    {
        this.handle = value;
    }

    /// <summary>
    /// Equal only when the base comparison succeeds and the handle values match, so equality relies
    /// on IsSameAs from the base class.
    /// </summary>
    protected bool IsSameHandle(HandleReference a)
    {
        if (!this.IsSameAs(a))
        {
            return false;
        }
        return this.handle == a.handle;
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
        // Requires the exact runtime type, so a subclass instance never equals a plain
        // HandleReference, which keeps Equals symmetric.
        if (obj.GetType() != base.GetType())
        {
            return false;
        }
        return this.IsSameHandle((HandleReference)obj);
    }

    public override int GetHashCode()
    {
        // Mixes the base hash with the handle by multiplying by 397 and XORing, so references that
        // differ only in handle usually hash apart.
        int num = base.GetHashCode() * 397;
        return num ^ (int)this.handle;
    }
}
/// <summary>
/// Any call to GetKind throws CorruptDataException, so reaching this type during parsing signals
/// bad input.
/// </summary>
internal class ThrowingCounter : ChangeNotifier3
{
    internal override int GetKind()
    {
        throw new CorruptDataException(ResourceStrings2.GetString(-923731919));
    }
}
internal sealed class HandleStreamReader : FrameReader
{
    /// <summary>
    /// Wraps the incoming key in a HandleHolder2 and reads one 4-byte unsigned value as its flags.
    /// The caller's reference is then replaced by the holder. It always returns true, and a short
    /// stream surfaces as an exception from the reader instead.
    /// </summary>
    internal override bool TryReadFrame(ref FileCacheKey a, Stream b)
    {
        HandleHolder2 holder = new HandleHolder2(a);
        BinaryReader binaryReader = new BinaryReader(b);
        holder.SetHandle((TextLayoutFlags)binaryReader.ReadUInt32());
        a = holder;
        return true;
    }
}
internal abstract class ForwardingHandler : RecordPlayer
{
    protected abstract void Process(FileCacheKey p0, DeviceContext p1);

    /// <summary>
    /// Sealed so that subclasses can only supply Process, and every record goes through it
    /// unchanged.
    /// </summary>
    protected sealed override void ExecuteRecord(FileCacheKey a, DeviceContext b)
    {
        this.Process(a, b);
    }
}
/// <summary>
/// State shared while a DWG document is read. The constructor creates every table, so the table
/// getters never return null. The tables have no setters, so readers fill the returned instances in
/// place. The scalar header fields stay at default values until set.
/// </summary>
internal sealed class DwgDocumentState : HeaderBase
{
    private ObjectCollection3 layerTable;

    private ObjectHandleTable styleTable;

    private Dictionary<int, PayloadHolder6> entityMap;

    private AltList blockTable;

    private AcDbObjectList settings;

    private IndexedEntityList viewTable;

    private DwgObjectList textTable;

    private string fileName;

    private int majorVersion;

    private int minorVersion;

    private long fileSize;

    private int recordCount;

    private int flags;

    private int codePage;

    private long createdTime;

    private long modifiedTime;

    public DwgDocumentState()
    {
        this.layerTable = new ObjectCollection3();
        this.styleTable = new ObjectHandleTable();
        this.entityMap = new Dictionary<int, PayloadHolder6>();
        this.blockTable = new AltList();
        this.viewTable = new IndexedEntityList();
        this.settings = new AcDbObjectList();
        this.textTable = new DwgObjectList();
    }

    public string GetFileName()
    {
        return this.fileName;
    }

    public void SetFileName(string value)
    {
        this.fileName = value;
    }

    public int GetMajorVersion()
    {
        return this.majorVersion;
    }

    public void SetMajorVersion(int value)
    {
        this.majorVersion = value;
    }

    public int GetMinorVersion()
    {
        return this.minorVersion;
    }

    public void SetMinorVersion(int value)
    {
        this.minorVersion = value;
    }

    public long GetFileSize()
    {
        return this.fileSize;
    }

    public void SetFileSize(long value)
    {
        this.fileSize = value;
    }

    public int GetRecordCount()
    {
        return this.recordCount;
    }

    public void SetRecordCount(int value)
    {
        this.recordCount = value;
    }

    public int GetFlags()
    {
        return this.flags;
    }

    public void SetFlags(int value)
    {
        this.flags = value;
    }

    public int GetCodePage()
    {
        return this.codePage;
    }

    public void SetCodePage(int value)
    {
        this.codePage = value;
    }

    public long GetCreatedTime()
    {
        return this.createdTime;
    }

    public void SetCreatedTime(long value)
    {
        this.createdTime = value;
    }

    public long GetModifiedTime()
    {
        return this.modifiedTime;
    }

    public void SetModifiedTime(long value)
    {
        this.modifiedTime = value;
    }

    public ObjectCollection3 GetLayerTable()
    {
        return this.layerTable;
    }

    public ObjectHandleTable GetStyleTable()
    {
        return this.styleTable;
    }

    public Dictionary<int, PayloadHolder6> GetEntityMap()
    {
        return this.entityMap;
    }

    public AltList GetBlockTable()
    {
        return this.blockTable;
    }

    public AcDbObjectList GetSettings()
    {
        return this.settings;
    }

    public IndexedEntityList GetViewTable()
    {
        return this.viewTable;
    }

    public DwgObjectList GetTextTable()
    {
        return this.textTable;
    }
}
internal class Ole2FrameEntity : CadEntityHandler2
{
    internal CadOle2Frame ole2Frame;

    public Ole2FrameEntity(CadOle2Frame a, AcDbObjectType b, DimensionData c) : base(a, b, c)
    {
        this.ole2Frame = a;
    }

    /// <summary>
    /// Reads the OLE2 frame body in order: version, an optional subclass header, then the declared
    /// data length. For version 2 it also reads a space marker, four corners, extents and a
    /// tile-mode value. It returns false for an unknown space marker or a data length that does not
    /// fit the remaining stream. On success it copies the binary data and then reads the trailer
    /// hook.
    /// </summary>
    public override bool HasExtendedData()
    {
        this.ole2Frame.VersionNumber = base.ReadShort();
        this.ReadExtraHeader();
        this.ole2Frame.BinaryDataLength2 = base.ReadInt();
        if (this.ole2Frame.VersionNumber == 2)
        {
            // The position is saved so that the bits consumed by the version-2 fields can be taken
            // off the declared length afterwards.
            long a = base.GetPosition();
            short b = base.ReadShortFromHandle();
            // Only these two marker values are accepted. Any other value stops the read with false
            // before any corner is read.
            if (b == 21888)
            {
                this.ole2Frame.SpaceMode = CadEntitySpaceMode.ModelSpace;
            }
            else if (b == 21889)
            {
                this.ole2Frame.SpaceMode = CadEntitySpaceMode.PaperSpace;
            }
            else
            {
                return false;
            }
            // The upper-left and lower-right corners come as a value whose third coordinate is
            // read through GetValue. The other two corners are filled directly by ReadPoint3DInto.
            ScalarValue2 point = base.ReadPoint3DValue();
            this.ole2Frame.UpperLeftCorner.X = point.GetX();
            this.ole2Frame.UpperLeftCorner.Y = point.GetY();
            this.ole2Frame.UpperLeftCorner.Z = point.GetValue();
            base.ReadPoint3DInto(this.ole2Frame.UpperRightCorner);
            point = base.ReadPoint3DValue();
            this.ole2Frame.LowerRightCorner.X = point.GetX();
            this.ole2Frame.LowerRightCorner.Y = point.GetY();
            this.ole2Frame.LowerRightCorner.Z = point.GetValue();
            base.ReadPoint3DInto(this.ole2Frame.LowerLeftCorner);
            this.ole2Frame.Extents = base.ReadCount();
            this.ole2Frame.TileModeDescriptor = (short)base.ReadCount();
            // Positions count bits, so the difference is divided by 8 to get bytes. For example, a
            // declared length of 100 with 200 bits consumed leaves 100 - 25 = 75 bytes of binary
            // data.
            this.ole2Frame.BinaryDataLength2 -= (int)((base.GetPosition() - a) / 8L);
        }
        // Guards the allocation. A negative length, or one larger than the bytes left after the
        // current bit position, rejects the frame instead of over-reading.
        if (this.ole2Frame.BinaryDataLength2 < 0 ||
            this.ole2Frame.BinaryDataLength2 > (base.GetStream().GetBitLength() - base.GetPosition()) / 8L)
        {
            return false;
        }
        this.ole2Frame.BinaryData = new byte[this.ole2Frame.BinaryDataLength2];
        for (int i = 0; i < this.ole2Frame.BinaryDataLength2; i++)
        {
            this.ole2Frame.BinaryData[i] = base.ReadByteValue();
        }
        this.ReadTrailer();
        return true;
    }

    internal override string ReadText()
    {
        return base.ReadLabel();
    }

    protected virtual void ReadExtraHeader()
    {
    }

    protected virtual void ReadTrailer()
    {
    }
}
internal class ExtendedObjectBase : ExtraDataReader2
{
    /// <summary>
    /// The buffer is cleared before the inherited body read, so no data from a previous read
    /// carries over.
    /// </summary>
    public override void ReadBody()
    {
        base.ClearBuffer();
        base.ReadBody();
    }

    internal override string ReadText()
    {
        return base.ReadString();
    }

    /// <summary>
    /// Seeks to the owner handle before the inherited tail read, so that read starts at the handle
    /// data.
    /// </summary>
    protected override void ReadTail()
    {
        base.SeekToOwnerHandle();
        base.ReadTail();
    }

    /// <summary>
    /// Appends one HandleReader, built over this reader, to the reactor list of the object being
    /// read.
    /// </summary>
    protected override void ReadReactors()
    {
        List<CadEntityData> reactors = this.GetAcisObject().Reactors;
        reactors.Add(new HandleReader(this));
    }
}
/// <summary>
/// Reads a persistent subentity manager in two phases. ReadBody decodes the fixed fields and
/// collects trailing handle entries. ReadExtraData later resolves those entries against the full
/// entity collection. ReadCommonData registers the manager in the document's object table.
/// </summary>
internal class PersSubentManagerObject : DwgObjectReader
{
    protected readonly CadAcDbPersSubentManager manager;

    private List<HandleEntry> subentities;

    public PersSubentManagerObject(CadAcDbPersSubentManager a, AcDbObjectType b, DimensionData c) : base(a, b, c)
    {
        this.manager = a;
        this.SetSubentities(new List<HandleEntry>());
    }

    /// <summary>
    /// The order matches the stream layout: handle, extended data, reactor count inside a
    /// help-reader section, storage flag, the seven attribute integers, then the handle tail.
    /// Reordering these reads would misalign every later field.
    /// </summary>
    public override void ReadBody()
    {
        long handle = base.GetHandle2();
        this.manager.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        base.ReadExtendedData(this.manager.XdataContainer);
        base.GetHelpReader().StartSection();
        this.manager.Numreactors = base.ReadInt();
        base.GetHelpReader().EndSection();
        this.manager.StorageFlag = base.GetHelpReader().ReadFlag();
        this.ReadAttribute90List();
        this.ReadTail();
    }

    /// <summary>
    /// Only entries with code 4 are used, and only while SoftOwner is still empty, so the first
    /// entry that resolves to an object sets it. Handles that match nothing are skipped.
    /// </summary>
    public override void ReadExtraData(EntityCollection a)
    {
        foreach (HandleEntry current in this.GetSubentities())
        {
            if (current.GetCode() == 4)
            {
                if (string.IsNullOrEmpty(this.manager.SoftOwner))
                {
                    DwgObjectReader obj = a.FindByHandle(current.GetHandle());
                    if (obj != null)
                    {
                        this.manager.SoftOwner = obj.GetHandle2().ToString(ResourceStrings2.GetString(-923316904));
                    }
                }
            }
        }
    }

    public override void ReadCommonData(CadDocument2 a)
    {
        CadObjectList objectTable = a.GetObjectTable();
        objectTable.Add(this.manager);
    }

    /// <summary>
    /// Exactly seven integers are read, in order. A subclass that overrides this must consume the
    /// same bits, or ReadTail will start at the wrong position.
    /// </summary>
    protected virtual void ReadAttribute90List()
    {
        this.manager.Attribute90List.Add(base.ReadInt());
        this.manager.Attribute90List.Add(base.ReadInt());
        this.manager.Attribute90List.Add(base.ReadInt());
        this.manager.Attribute90List.Add(base.ReadInt());
        this.manager.Attribute90List.Add(base.ReadInt());
        this.manager.Attribute90List.Add(base.ReadInt());
        this.manager.Attribute90List.Add(base.ReadInt());
    }

    protected List<HandleEntry> GetSubentities()
    {
        return this.subentities;
    }

    protected void SetSubentities(List<HandleEntry> value)
    {
        this.subentities = value;
    }

    /// <summary>
    /// Reads object references until fewer than 24 bits remain before the end of the stream. The
    /// entries are stored for ReadExtraData, and the last 24 bits are not read here.
    /// </summary>
    protected override void ReadTail()
    {
        int num = 24;
        while (base.GetPosition() < base.GetStream().GetBitLength() - num)
        {
            this.GetSubentities().Add(this.ReadObjectRef());
        }
    }
}
