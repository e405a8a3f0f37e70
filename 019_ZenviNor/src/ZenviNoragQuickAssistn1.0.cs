/*
 * Readers and writers for several drawing-file records, plus a table row that wraps an identity
 * object. ChainLink answers table queries from its wrapped IIdentityProperties, and uses its own
 * fields or its first row when that object is missing or has no value. Each reader subclass
 * overrides hooks of its base reader, so the base keeps the overall read and write order.
 * AppIdRecord gathers trailing handle references during ReadBody, and ReadExtraData later resolves
 * them against the collection. TraceGeometry and ViewTableEntry write fields conditionally in the
 * same order and under the same flags they use when reading, so a round trip keeps the layout.
 */
using System;
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class ChainLink : DataTableBase
{
    /// <summary>
    /// The wrapped identity object; when it is null the row counts as empty and most getters fall
    /// back to defaults.
    /// </summary>
    protected IIdentityProperties Inner;

    public ChainLink ParentLink;

    /// <summary>
    /// -1 means unset, so Start() defers to Inner.GetIndex() when Inner exists.
    /// </summary>
    public int StartIndex = -1;

    public int EndIndex = -1;

    public int FlagBits = -1;

    public ChainLink()
    {
    }

    /// <summary>
    /// Copies Inner, StartIndex and EndIndex only; the copy keeps FlagBits at -1 and ParentLink at
    /// null.
    /// </summary>
    public ChainLink(ChainLink other) : base(other)
    {
        this.Inner = other.Inner;
        this.StartIndex = other.StartIndex;
        this.EndIndex = other.EndIndex;
    }

    public ChainLink(IIdentityProperties inner)
    {
        this.Inner = inner;
    }

    public virtual IIdentityProperties GetInner()
    {
        return Inner;
    }

    public override bool IsEmpty()
    {
        return Inner == null;
    }

    public override int Depth()
    {
        if (Inner == null)
        {
            return 0;
        }

        return Inner.GetId();
    }

    public override string GetText()
    {
        if (Inner == null)
        {
            return null;
        }

        return Inner.GetName();
    }

    /// <summary>
    /// Prefers the wrapped level unless it is 0, then the first row's level, then 0.
    /// </summary>
    public override int GetLevel()
    {
        if (Inner != null && Inner.GetLevel() != 0)
        {
            return Inner.GetLevel();
        }

        if (GetCount() > 0)
        {
            return GetRow(0).GetLevel();
        }

        return 0;
    }

    /// <summary>
    /// Same fallback chain as GetLevel, but -1 is the "no value" marker for the revision, and the
    /// fallback is the first row's column count.
    /// </summary>
    public override int FindIndex()
    {
        if (Inner != null && Inner.GetRevision() != -1)
        {
            return Inner.GetRevision();
        }

        if (GetCount() > 0)
        {
            return GetRow(0).GetColumnCount();
        }

        return 0;
    }

    /// <summary>
    /// An explicit StartIndex wins; with nothing explicit and no Inner the result is -1. Start and
    /// End both fall back to the same Inner.GetIndex(), so an unset pair reports a zero-length
    /// span.
    /// </summary>
    public override int Start()
    {
        if (StartIndex != -1 || Inner == null)
        {
            return StartIndex;
        }

        return Inner.GetIndex();
    }

    public override void Start(int value)
    {
        StartIndex = value;
    }

    public override int End()
    {
        if (EndIndex != -1 || Inner == null)
        {
            return EndIndex;
        }

        return Inner.GetIndex();
    }

    public override void End(int value)
    {
        EndIndex = value;
    }

    public override int Flags()
    {
        return FlagBits;
    }

    public override void Flags(int value)
    {
        FlagBits = value;
    }

    public override IDataTable GetParent()
    {
        return ParentLink;
    }

    /// <summary>
    /// The cast throws InvalidCastException for any non-ChainLink table; null is stored as is.
    /// </summary>
    public override void SetParent(IDataTable value)
    {
        ParentLink = (ChainLink)value;
    }

    public override IDataTable Clone()
    {
        return new ChainLink(this);
    }

    public override string ToString()
    {
        if (IsEmpty())
        {
            return ResourceStrings2.GetString(-923328751);
        }

        if (Depth() == 0)
        {
            return ResourceStrings2.GetString(-923332377);
        }

        if (Inner == null)
        {
            return string.Empty;
        }

        return Inner.GetName();
    }
}

internal sealed class ShadePlotLayout : LayoutViewportHandler
{
    /// <summary>
    /// The buffer is cleared before the base reader runs so that earlier content does not carry
    /// into this record.
    /// </summary>
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    protected override void ReadTail()
    {
        // Moves to the owner handle before the base trailer read, which reads from that position.
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void OnReadTableHandles()
    {
        CadLayout target = layout;
        // The reference is resolved relative to this object's handle, then formatted with a format
        // string taken from the resource table.
        long handle = ComputeRelativeHandle(ReadObjectRef());
        target.ShadePlotHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
    }
}

internal class AppIdRecord : DwgObjectReader
{
    private readonly CadAppIdTableObject appIdTable;

    private List<HandleEntry> entries;

    /// <summary>
    /// Starts with an empty entry list, which ReadTail fills during ReadBody.
    /// </summary>
    public AppIdRecord(CadAppIdTableObject table, AcDbObjectType objectType, DimensionData document) : base(table, objectType, document)
    {
        appIdTable = table;
        SetEntries(new List<HandleEntry>());
    }

    /// <summary>
    /// Only entries with code 4 are resolved. A found owner is written as uppercase hex, e.g.
    /// handle 26 becomes "1A", and a missing one gets a resource string. When several code-4
    /// entries exist, the last one decides SoftOwner.
    /// </summary>
    public override void ReadExtraData(EntityCollection collection)
    {
        foreach (HandleEntry entry in GetEntries())
        {
            if (entry.GetCode() != 4)
            {
                continue;
            }

            DwgObjectReader owner = collection.FindByHandle(entry.GetHandle());
            appIdTable.SoftOwner = owner != null
                ? owner.GetHandle2().ToString("X")
                : ResourceStrings2.GetString(-923332216);
        }
    }

    public CadAppIdTableObject GetAppIdTable()
    {
        return appIdTable;
    }

    /// <summary>
    /// Order matters: the handle, then xdata, then two ints whose values are discarded, each
    /// preceded by a hook, and finally the trailing references. Process writes the same slots in
    /// the same order, with zeros for the ints.
    /// </summary>
    public override void ReadBody()
    {
        long handle = GetHandle2();
        appIdTable.ObjectHandle = handle.ToString(ResourceStrings2.GetString(-923316904));
        ReadExtendedData(appIdTable.XdataContainer);
        OnLoaded();
        ReadInt();
        OnInitialized();
        ReadInt();
        ReadTail();
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        // Init runs first so the copied handle and owner are not overwritten by a later reset.
        document.GetAppIds().CadSymbolTableGroupCodes.Init();
        CadSymbolTableGroupCodes groupCodes = document.GetAppIds().CadSymbolTableGroupCodes;
        groupCodes.ObjectHandle = appIdTable.ObjectHandle;
        document.GetAppIds().CadSymbolTableGroupCodes.SoftOwner = appIdTable.SoftOwner;
    }

    public override void Process(BitWriter5 writer)
    {
        reader.WriteXData(appIdTable.XdataContainer);
        OnBeforeSave();
        reader.WriteInteger(0);
        OnAfterSave();
        reader.WriteInteger(0);
    }

    protected List<HandleEntry> GetEntries()
    {
        return entries;
    }

    protected void SetEntries(List<HandleEntry> value)
    {
        entries = value;
    }

    protected virtual void OnLoaded()
    {
    }

    protected virtual void OnInitialized()
    {
    }

    /// <summary>
    /// Reads handle references until 24 bits remain. For a 200-bit stream, reading stops once the
    /// position reaches 176, so the last 24 bits are left unread here.
    /// </summary>
    protected override void ReadTail()
    {
        int trailerBits = 24;
        while (GetPosition() < GetStream().GetBitLength() - trailerBits)
        {
            GetEntries().Add(ReadObjectRef());
        }
    }

    protected virtual void OnBeforeSave()
    {
    }

    protected virtual void OnAfterSave()
    {
    }

    /// <summary>
    /// Writes the collected entries back in the order ReadTail added them.
    /// </summary>
    protected override void WriteFields(BitWriter5 writer)
    {
        foreach (HandleEntry entry in GetEntries())
        {
            reader.WriteHandle(entry);
        }
    }
}

internal sealed class BitStreamReader3 : PlotStyleEntity
{
    public override void ReadBody()
    {
        ClearBuffer();
        base.ReadBody();
    }

    /// <summary>
    /// The base writer's output is collected in a fresh buffer, which is committed only after the
    /// base finishes.
    /// </summary>
    public override void Process(BitWriter5 writer)
    {
        StartNewBuffer();
        base.Process(writer);
        CommitBuffer();
    }

    internal override string ReadText()
    {
        return ReadString();
    }

    internal override void WriteText(string value)
    {
        WriteString(value);
    }

    protected override void ReadTail()
    {
        SeekToOwnerHandle();
        base.ReadTail();
    }

    protected override void WriteFields(BitWriter5 writer)
    {
        // The handle base is reset so the base writer computes its handles from a fresh reference
        // point.
        ResetHandleBase();
        base.WriteFields(writer);
    }

    /// <summary>
    /// This record format has no index value, so nothing is read and 0 is returned; WriteIndexValue
    /// likewise writes nothing.
    /// </summary>
    protected override short ReadIndexValue()
    {
        return 0;
    }

    protected override void WriteIndexValue(short value)
    {
    }

    private bool HasMarkerBits()
    {
        return ReadNextBit() && !ReadNextBit() && !ReadNextBit() && ReadNextBit() && !ReadNextBit();
    }

    private bool ReadNextBit()
    {
        BitBuffer stream = GetStream();
        long position = GetPosition();
        SetPosition(position + 1L);
        return stream[position];
    }
}

internal class XRecordCloning : XRecordObject
{
    protected override void ReadFinalFields()
    {
        CadXRecord record = GetXRecord();
        // The cloning flag is the final field of the record and is read as a short.
        record.DuplicateCloningFlag = ReadShort();
    }
}

internal class ViewportLock : StyleControlReader
{
    protected override void OnInitialized()
    {
        // Consumes one bit and discards it; OnAfterSave writes a false bit so the written layout
        // matches the read layout.
        ReadBit();
    }

    protected override void OnAfterSave()
    {
        reader.WriteFlag(false);
    }
}

internal sealed class TraceGeometry : TraceEntityHandler
{
    public TraceGeometry(CadTrace trace, AcDbObjectType objectType, DimensionData document, SegmentOffsets offsets) : base(trace, objectType, document)
    {
        // Stores the segment offsets in the base's reader2 field for later use.
        reader2 = offsets;
    }

    public override void ReadBody()
    {
        // The trace's geometry lives entirely in the entity header, so the body read is just the
        // header read.
        ReadEntityHeader();
    }

    public override void Process(BitWriter5 writer)
    {
        WriteEntityHeader(writer);
    }

    /// <summary>
    /// Each point is read as 2D and takes the header elevation as Z. Flag bit 1 adds an extrusion
    /// vector. Flag bit 2 adds one double that replaces the Z of all four points.
    /// </summary>
    protected override bool OnReadHeader(byte headerByte, short flags, double elevation, double thickness)
    {
        ReadPoint2DInto(GetTrace().FirstPoint);
        GetTrace().FirstPoint.Z = elevation;
        ReadPoint2DInto(GetTrace().SecondPoint);
        GetTrace().SecondPoint.Z = elevation;
        ReadPoint2DInto(GetTrace().ThirdPoint);
        GetTrace().ThirdPoint.Z = elevation;
        ReadPoint2DInto(GetTrace().FourthPoint);
        GetTrace().FourthPoint.Z = elevation;

        if ((flags & 1) > 0)
        {
            ReadPoint3DInto(GetTrace().ExtrusionDirection);
        }

        if ((flags & 2) > 0)
        {
            double z = ReadDouble();
            GetTrace().FirstPoint.Z = z;
            GetTrace().SecondPoint.Z = z;
            GetTrace().ThirdPoint.Z = z;
            GetTrace().FourthPoint.Z = z;
        }

        GetTrace().Thickness = thickness;
        return true;
    }

    /// <summary>
    /// Elevation comes from FirstPoint.Z. Bit 2 is set only when all four Z values match, e.g. all
    /// 5.0, so WriteHeader emits 5.0 once. Bit 1 is set only for a non-zero extrusion vector.
    /// </summary>
    protected override void ComputeHeaderFlags(ref byte headerByte, ref short flags, ref double? elevation, ref double? thickness)
    {
        elevation = GetTrace().FirstPoint.Z;
        if (elevation == GetTrace().SecondPoint.Z
            && elevation == GetTrace().ThirdPoint.Z
            && elevation == GetTrace().FourthPoint.Z)
        {
            flags = (short)(flags | 2);
        }

        if (GetTrace().ExtrusionDirection.X != 0d || GetTrace().ExtrusionDirection.Y != 0d || GetTrace().ExtrusionDirection.Z != 0d)
        {
            flags = (short)(flags | 1);
        }

        thickness = GetTrace().Thickness;
    }

    /// <summary>
    /// Mirrors OnReadHeader: four 2D points, then the optional extrusion, then the optional shared
    /// Z, gated by the same bits.
    /// </summary>
    protected override bool WriteHeader(BitWriter5 writer, byte headerByte, short flags, double elevation, double thickness)
    {
        reader.WritePoint2DCoords(GetTrace().FirstPoint);
        reader.WritePoint2DCoords(GetTrace().SecondPoint);
        reader.WritePoint2DCoords(GetTrace().ThirdPoint);
        reader.WritePoint2DCoords(GetTrace().FourthPoint);

        if ((flags & 1) > 0)
        {
            reader.WritePoint3DCoords(GetTrace().ExtrusionDirection);
        }

        if ((flags & 2) > 0)
        {
            double z = GetTrace().FirstPoint.Z;
            reader.WriteReal(z);
        }

        return true;
    }
}

internal class ViewTableEntry : CadViewRecord2
{
    protected override void OnAfterReadView()
    {
        CadViewTableObject view = GetView();
        // The render mode is read as a single byte; OnWriteStart writes it back as a byte cast.
        view.RenderMode = ReadByteValue();
    }

    protected override void OnWriteStart()
    {
        reader.WriteByte((byte)GetView().RenderMode);
    }

    protected override void OnReadUcs()
    {
        // The bit becomes 1 or 0. The UCS block follows only when the bit is 1, in this order:
        // origin, X axis, Y axis, elevation, type.
        GetView().AssociatedUcs = Convert.ToInt16(ReadBit());
        if (GetView().AssociatedUcs == 1)
        {
            Read3DPointInto(GetView().UcsOrigin);
            Read3DPointInto(GetView().UcsXaxis);
            Read3DPointInto(GetView().UcsYaxis);
            GetView().Elevation = ReadDoubleField();
            GetView().UcsType = ReadShort();
        }
    }

    protected override void OnWriteExtras()
    {
        // Any non-zero AssociatedUcs writes the flag and the full block. A missing elevation or
        // UCS type is written as 0 through GetValueOrDefault.
        bool hasUcs = GetView().AssociatedUcs != 0;
        reader.WriteFlag(hasUcs);
        if (hasUcs)
        {
            reader.WritePoint3D(GetView().UcsOrigin);
            reader.WritePoint3D(GetView().UcsXaxis);
            reader.WritePoint3D(GetView().UcsYaxis);
            reader.WriteDouble(GetView().Elevation.GetValueOrDefault());
            reader.WriteSmallInt(GetView().UcsType.GetValueOrDefault());
        }
    }
}
