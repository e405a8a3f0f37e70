using System.Globalization;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadObjects.Polylines;
using ZenviNor.FileFormats.Cad.Dwg;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DwgObjectReader : BitStreamReader
{
    private ICadObjectContainer container;
    private long handle;
    private long ownerHandle;
    private bool enabled;
    private readonly AcDbObjectType objectType;
    private readonly OwnedObjectBase helpReader;
    private readonly CadParameterSink helpWriter;
    protected SegmentOffsets reader2;
    private long position;
    private string label;

    public DwgObjectReader(ICadObjectContainer objectContainer, AcDbObjectType type, DimensionData data) : base(data)
    {
        enabled = true;
        objectType = type;
        container = objectContainer;
        helpReader = DwgObjectReaderFactory.CreateFactory(data).CreateAcDbHelpReader(this);
        helpWriter = DwgObjectReaderFactory.CreateFactory(data).CreateAcDbHelpWriter(reader);
    }

    public long GetHandle2()
    {
        return handle;
    }

    public void SetHandle(long value)
    {
        handle = value;
    }

    public long GetOwnerHandle()
    {
        return ownerHandle;
    }

    public void SetOwnerHandle(long value)
    {
        ownerHandle = value;
    }

    public bool IsEnabled()
    {
        return enabled;
    }

    public void SetEnabled(bool value)
    {
        enabled = value;
    }

    public AcDbObjectType GetObjectType()
    {
        return objectType;
    }

    public OwnedObjectBase GetHelpReader()
    {
        return helpReader;
    }

    public CadParameterSink GetHelpWriter()
    {
        return helpWriter;
    }

    public SegmentOffsets GetReader()
    {
        return reader2;
    }

    public void SetReader(SegmentOffsets value)
    {
        reader2 = value;
    }

    public ICadObjectContainer GetContainer()
    {
        return container;
    }

    public long GetPosition2()
    {
        return position;
    }

    public void SetPosition2(long value)
    {
        position = value;
    }

    internal string GetLabel()
    {
        return label;
    }

    internal void SetLabel(string value)
    {
        label = value;
    }

    public virtual void ReadCommonData(CadDocument2 document)
    {
    }

    public virtual void ReadExtraData(EntityCollection entities)
    {
    }

    public virtual void ReadReferences(EntityCollection entities)
    {
    }

    public virtual void ReadBlockEntity(CadBlockEntity block)
    {
    }

    public virtual void ReadPolylineBase(CadPolylineBase polyline)
    {
    }

    public virtual void ReadInsertObject(CadInsertObject insert)
    {
    }

    protected virtual void ReadTail()
    {
    }

    protected virtual void WriteFields(BitWriter5 writer)
    {
    }

    /// <summary>
    /// The handle string is hexadecimal. A non-hex value makes long.Parse throw.
    /// </summary>
    public virtual void ApplyObjectHandle(CadOwnedObjectBase ownedObject)
    {
        handle = long.Parse(ownedObject.ObjectHandle, NumberStyles.HexNumber);
    }

    public virtual CadOwnedObjectBase GetOwnerObject()
    {
        return null;
    }

    /// <summary>
    /// Codes 6 and 8 mean this handle plus or minus one. Codes 10 and 12 add or subtract the stored
    /// offset, so handle 0x100 with code 10 and offset 5 gives 0x105. Any other code returns the
    /// stored handle as an absolute value.
    /// </summary>
    protected long ComputeRelativeHandle(HandleEntry entry)
    {
        int code = entry.GetCode();
        if (code == 6)
            return GetHandle2() + 1L;
        if (code == 8)
            return GetHandle2() - 1L;
        if (code == 10)
            return GetHandle2() + entry.GetHandle();
        if (code == 12)
            return GetHandle2() - entry.GetHandle();
        return entry.GetHandle();
    }

    /// <summary>
    /// Strings come back in stored order. Each call takes the next one and advances the index.
    /// </summary>
    protected string ReadString()
    {
        int index;
        string value = GetColor()[index = GetColorIndex()];
        SetColorIndex(index + 1);
        return value;
    }

    protected void SeekToOwnerHandle()
    {
        SetPosition(GetOwnerHandle());
    }

    /// <summary>
    /// The string buffer is committed before the position is taken, so the recorded handle base
    /// lies after its bits. It is stored as position + 1, and ClearBuffer subtracts 1 again.
    /// </summary>
    protected void ResetHandleBase()
    {
        CommitBuffer();
        SetOwnerHandle(reader.GetBuffer().GetPosition() + 1L);
    }

    protected void ClearBuffer()
    {
        SetColor(new CompressedDataBuffer());
        SetColorIndex(0);
        long arrayIndex = GetOwnerHandle() - 1L;
        // The string data is opened and read only when the stream flag at that index is set.
        // Otherwise the buffer stays empty.
        if (GetStream()[arrayIndex])
        {
            GetColor().Open(GetStream(), arrayIndex, GetEncoding());
            GetColor().ReadStrings();
        }
    }

    protected void LoadBuffer()
    {
        RecordAccessor accessor = new RecordAccessor(GetStream(), GetOwnerHandle());
        SetHandle(accessor);
    }

    protected void WriteString(string text)
    {
        GetColor().AppendString(text);
    }

    protected void StartNewBuffer()
    {
        SetColor(new CompressedDataBuffer());
        reader.SetContext(GetColor());
    }

    /// <summary>
    /// Finished buffers are skipped, so a second call appends nothing. hasData is captured before
    /// Finish and written as a trailing bit.
    /// </summary>
    protected void CommitBuffer()
    {
        if (!GetColor().IsFinished())
        {
            bool hasData = GetColor().GetBuffer().HasData();
            GetColor().Finish();
            GetColor().GetBuffer().WriteBit(hasData);
            reader.GetBuffer().AppendBits(GetColor().GetBuffer().GetWrittenBits());
        }
    }

    protected string ReadLabel()
    {
        return ReadTextWithEncoding(GetEncoding());
    }

    protected void WriteLabel(string text)
    {
        reader.WriteStringWithDocument(text, GetEncoding());
    }
}
