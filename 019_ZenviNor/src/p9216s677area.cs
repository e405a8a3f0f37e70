/// <summary>
/// Collects small, independent types for reading and writing records and styles. It has reader
/// hooks that run one step before or after their base class, a style collection that returns null
/// when indexed out of range, a reentrant lock built on a Mutex, and a message type that ApplyStep
/// appends to a SegmentBuffer. It also has IFC entity and type factories, two style-property
/// descriptors that each keep one static lookup, a 5x5 float matrix, a document filter, and a
/// record that holds one color-treatment element. Apart from those static lookups, the types share
/// no state.
/// </summary>
internal class DisableOverlayState : VportControlReader
{
    /// <summary>
    /// Reads one bit as the first step. The result is discarded, so this only moves the reader past
    /// that bit.
    /// </summary>
    protected override void Begin()
    {
        ReadBit();
    }

    protected override void End()
    {
        // Always passes false, whatever the bit read in Begin held.
        reader.ccui(false);
    }
}

internal class EnableOverlayState : AcshHistoryObject
{
    /// <summary>
    /// Reads and discards one bit, the same first step that DisableOverlayState takes in Begin.
    /// </summary>
    protected override void WriteXdata()
    {
        ReadBit();
    }

    protected override void ApplyParameters()
    {
        // Always passes false, the same value DisableOverlayState passes in End.
        reader.ccui(false);
    }
}

internal sealed class TextLabelState : WipeoutVariablesHandler
{
    public override void ReadBody()
    {
        // The buffer is cleared before the base body read, so nothing left from an earlier read is
        // mixed into this one.
        ClearBuffer();
        base.ReadBody();
    }

    internal override string ReadText()
    {
        // Returns the next string from the reader unchanged.
        return ReadString();
    }

    protected override void ReadTail()
    {
        // Seeks to the owner handle first, so the base tail read starts from that position.
        SeekToOwnerHandle();
        base.ReadTail();
    }
}

/// <summary>
/// Wraps a List of IStyleInfo with a bounds-tolerant indexer, list editing members and a
/// name-joining ToString. The context passed to the constructor is stored but not used by any
/// member here.
/// </summary>
internal sealed class EntryCollection4 : IDataSeries, System.Collections.Generic.IEnumerable<IStyleInfo>, System.Collections.IEnumerable
{
    private XmlBindingContext context;
    private System.Collections.Generic.List<IStyleInfo> items = new System.Collections.Generic.List<IStyleInfo>();

    public EntryCollection4(XmlBindingContext context)
    {
        this.context = context;
    }

    public long GetCount()
    {
        return items.Count;
    }

    /// <summary>
    /// Returns null for an out-of-range index instead of throwing. With two items, this[-1] and
    /// this[2] are both null and this[1] is the second item.
    /// </summary>
    public IStyleInfo this[int index]
    {
        get
        {
            if (index < 0 || index > items.Count - 1)
            {
                return null;
            }
            return items[index];
        }
    }

    public System.Collections.Generic.IEnumerator<IStyleInfo> GetEnumerator()
    {
        return items.GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Add(IStyleInfo item)
    {
        items.Add(item);
    }

    /// <summary>
    /// Unlike the indexer, this goes straight to List.Insert, so an index below 0 or above the
    /// count throws.
    /// </summary>
    public void InsertAt(int index, IStyleInfo item)
    {
        items.Insert(index, item);
    }

    /// <summary>
    /// Also forwards to the List, so an out-of-range index throws here rather than returning
    /// quietly.
    /// </summary>
    public void RemoveAt(int index)
    {
        items.RemoveAt(index);
    }

    public void Remove(IStyleInfo item)
    {
        // The item is passed through an `as LabeledNode` cast before removal. Any item that is not
        // a LabeledNode becomes null, and List.Remove then looks for a null entry.
        items.Remove((IStyleInfo)(item as LabeledNode));
    }

    /// <summary>
    /// Joins the item names with a resource-string separator placed between each pair. Three items
    /// named A, B and C give A, separator, B, separator, C, and an empty collection gives an empty
    /// string.
    /// </summary>
    public override string ToString()
    {
        if (GetCount() == 0)
        {
            return string.Empty;
        }
        System.Text.StringBuilder builder = new System.Text.StringBuilder();
        builder.Append(this[0].GetName());
        for (int i = 1; i < GetCount(); i++)
        {
            builder.Append(ResourceStrings2.GetString(-923333588));
            builder.Append(this[i].GetName());
        }
        return builder.ToString();
    }
}

/// <summary>
/// Counts nested entries per managed thread on top of a Mutex, so a single Exit undoes all of that
/// thread's Enter calls at once. The dictionary is only read or written while the mutex is held.
/// </summary>
internal sealed class ThreadReentrantLock
{
    private System.Threading.Mutex mutex = new System.Threading.Mutex();
    private System.Collections.Generic.Dictionary<int, int> lockCounts = new System.Collections.Generic.Dictionary<int, int>();

    public ThreadReentrantLock()
    {
    }

    internal bool Enter()
    {
        // WaitOne blocks until the mutex is free. Because a Mutex can be re-acquired by the thread
        // that owns it, a nested call returns at once and raises the mutex's own count by one.
        bool acquired = mutex.WaitOne();
        int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        if (lockCounts.ContainsKey(threadId))
        {
            // A nested entry adds one to this thread's count. After three Enter calls on one
            // thread the count is 3, matching the three acquisitions the mutex holds.
            lockCounts[threadId] = lockCounts[threadId] + 1;
            return acquired;
        }
        lockCounts[threadId] = 1;
        return acquired;
    }

    internal void Exit()
    {
        int threadId = System.Threading.Thread.CurrentThread.ManagedThreadId;
        // When this thread has no recorded count, the mutex is released once without touching the
        // dictionary.
        if (!lockCounts.ContainsKey(threadId))
        {
            mutex.ReleaseMutex();
            return;
        }
        int count = lockCounts[threadId];
        // The entry is removed before releasing, while the mutex is still held, so no other thread
        // can see a stale count.
        lockCounts.Remove(threadId);
        // Releases once for each recorded Enter. With a count of 3 the loop releases three times,
        // so the mutex is fully freed and other threads can acquire it.
        for (; count > 0; count--)
        {
            mutex.ReleaseMutex();
        }
    }

    internal bool IsFree()
    {
        // WaitOne(0) tries without waiting. If another thread holds the mutex, this returns false
        // at once.
        if (!mutex.WaitOne(0))
        {
            return false;
        }
        try
        {
            // Counts entries from every thread. If the calling thread already holds the lock, the
            // WaitOne above succeeds by re-entry, but the count is not zero, so the result is
            // false.
            return lockCounts.Count == 0;
        }
        finally
        {
            // The release in finally undoes the probing WaitOne, even if reading the count throws.
            mutex.ReleaseMutex();
        }
    }
}

/// <summary>
/// Holds a compressed flag, a byte array and a length. All three are set only through private
/// setters in the constructor, so they do not change after construction.
/// </summary>
internal sealed class ProtocolMessage
{
    private bool compressed;
    private byte[] payload;
    private int payloadLength;

    internal ProtocolMessage(bool compressed, byte[] payload, int payloadLength)
    {
        SetCompressed(compressed);
        SetPayload(payload);
        // The length is stored as given and is not checked against the length of the payload
        // array.
        SetPayloadLength(payloadLength);
    }

    internal bool IsCompressed()
    {
        return compressed;
    }

    private void SetCompressed(bool value)
    {
        compressed = value;
    }

    internal byte[] GetPayload()
    {
        return payload;
    }

    private void SetPayload(byte[] value)
    {
        payload = value;
    }

    internal int GetPayloadLength()
    {
        return payloadLength;
    }

    private void SetPayloadLength(int value)
    {
        payloadLength = value;
    }
}

internal sealed class ApplyStep : TypeHandler
{
    internal override int GetTypeId()
    {
        // Returns the fixed type id 0 for this handler.
        return 0;
    }

    internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer)
    {
        // A null buffer or a null message makes this a silent no-op, with no exception. The ref
        // buffer is never reassigned, so the caller's reference stays the same.
        if (buffer == null || message == null)
        {
            return;
        }
        buffer.AddData(message);
    }
}

/// <summary>
/// Each factory below builds a new IFC entity or type instance on every call. The instances are not
/// cached, and the factories hold no fields.
/// </summary>
internal sealed class MaterialProfileSet4X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialProfileSet4X3();
    }
}

internal sealed class PipeSegmentType4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcPipeSegmentType4();
    }
}

internal sealed class Project4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProject4();
    }
}

internal sealed class FontWeight4TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcFontWeight4();
    }
}

internal sealed class JunctionBox4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcJunctionBox4();
    }
}

internal sealed class RelatedItemsCollector : IEntityConverter2
{
    /// <summary>
    /// Casting owner to IIfcRelatedObject throws InvalidCastException for any other owner. For each
    /// related item, the collector asks the registry singleton to resolve it and flattens that
    /// item's primary items into one list, keeping the order they came in.
    /// </summary>
    public ItemCollections Convert(IIfcCollectionOwner owner)
    {
        IIfcRelatedObject relatedObject = (IIfcRelatedObject)owner;
        System.Collections.Generic.List<IRelatedItems> result = new System.Collections.Generic.List<IRelatedItems>();
        foreach (IBlockEntity item in relatedObject.GetRelatedItems())
        {
            ItemCollections collections = TypeHandlerRegistry3.GetInstance().Resolve((IIfcCollectionOwner)item);
            if (collections == null)
            {
                // An item the registry cannot resolve is skipped, so that item adds nothing to the
                // result.
                continue;
            }
            result.AddRange((System.Collections.Generic.IEnumerable<IRelatedItems>)collections.GetPrimaryItems());
        }
        return new ItemCollections(result);
    }
}

internal sealed class PropertySingleValue2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcPropertySingleValue2X3();
    }
}

internal sealed class ConditionCriterion2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcConditionCriterion2X3();
    }
}

internal sealed class RelAssignsToResource2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssignsToResource2X3();
    }
}

internal sealed class ActorSelect2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcActorSelect2X3();
    }
}

internal sealed class VaporPermeabilityMeasure2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcVaporPermeabilityMeasure2X3();
    }
}

internal sealed class ServiceLifeFactor2X3Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcServiceLifeFactor2X3();
    }
}

internal sealed class Boolean2X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Types.IfcBoolean2X3();
    }
}

internal sealed class InitialSizeDropStyle : SymbolReferenceReader
{
    /// <summary>
    /// Built once by the static constructor and shared by every instance of this descriptor.
    /// </summary>
    private static Registry2<CodedValue> lookup;

    static InitialSizeDropStyle()
    {
        lookup = new Registry2<CodedValue>();
        // Registers one keyword string against the same coded value that CreateDefault returns, so
        // the lookup result and the default are the same object.
        lookup.droj(ResourceStrings2.GetString(-923524676), StyleCatalog.Primitives2.fjss);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923512273);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.DropInitialSize;
    }

    public override bool IsConstant()
    {
        // Returns false here, where ListImageStyle returns true from the same override.
        return false;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjss;
    }

    public override Registry2<CodedValue> CreateLookup()
    {
        return lookup;
    }
}

/// <summary>
/// Stores a 5x5 float matrix as 25 separate fields named by row and column. The constructor with no
/// arguments leaves the identity matrix: 1 on the diagonal, 0 everywhere else.
/// </summary>
internal sealed class ColorMatrix2
{
    private float m00;
    private float m01;
    private float m02;
    private float m03;
    private float m04;
    private float m10;
    private float m11;
    private float m12;
    private float m13;
    private float m14;
    private float m20;
    private float m21;
    private float m22;
    private float m23;
    private float m24;
    private float m30;
    private float m31;
    private float m32;
    private float m33;
    private float m34;
    private float m40;
    private float m41;
    private float m42;
    private float m43;
    private float m44;

    public ColorMatrix2()
    {
        m00 = 1;
        m11 = 1;
        m22 = 1;
        m33 = 1;
        m44 = 1;
    }

    /// <summary>
    /// Checks that there are exactly 5 rows and that no row is null or has other than 5 entries. It
    /// throws before copying anything, so a partly valid array leaves no fields set.
    /// </summary>
    public ColorMatrix2(float[][] values)
    {
        if (values == null)
        {
            throw new System.ArgumentNullException(ResourceStrings2.GetString(-923701033));
        }
        if (values.Length != 5)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923701028), string.Format(ResourceStrings2.GetString(-923701087), 5));
        }
        for (int i = 0; i < 5; i++)
        {
            if (values[i] == null)
            {
                throw new System.ArgumentNullException(ResourceStrings2.GetString(-923701094), ResourceStrings2.GetString(-923701137));
            }
            if (values[i].Length != 5)
            {
                throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923701158), string.Format(ResourceStrings2.GetString(-923701201), 5));
            }
        }
        SetFromArray(values);
    }

    public float GetCell00() { return m00; }
    public void SetCell00(float value) { m00 = value; }
    public float GetCell01() { return m01; }
    public void SetCell01(float value) { m01 = value; }
    public float GetCell02() { return m02; }
    public void SetCell02(float value) { m02 = value; }
    public float GetCell03() { return m03; }
    public void SetCell03(float value) { m03 = value; }
    public float GetCell04() { return m04; }
    public void SetCell04(float value) { m04 = value; }
    public float GetCell10() { return m10; }
    public void SetCell10(float value) { m10 = value; }
    public float GetCell11() { return m11; }
    public void SetCell11(float value) { m11 = value; }
    public float GetCell12() { return m12; }
    public void SetCell12(float value) { m12 = value; }
    public float GetCell13() { return m13; }
    public void SetCell13(float value) { m13 = value; }
    public float GetCell14() { return m14; }
    public void SetCell14(float value) { m14 = value; }
    public float GetCell20() { return m20; }
    public void SetCell20(float value) { m20 = value; }
    public float GetCell21() { return m21; }
    public void SetCell21(float value) { m21 = value; }
    public float GetCell22() { return m22; }
    public void SetCell22(float value) { m22 = value; }
    public float GetCell23() { return m23; }
    public void SetCell23(float value) { m23 = value; }
    public float GetCell24() { return m24; }
    public void SetCell24(float value) { m24 = value; }
    public float GetCell30() { return m30; }
    public void SetCell30(float value) { m30 = value; }
    public float GetCell31() { return m31; }
    public void SetCell31(float value) { m31 = value; }
    public float GetCell32() { return m32; }
    public void SetCell32(float value) { m32 = value; }
    public float GetCell33() { return m33; }
    public void SetCell33(float value) { m33 = value; }
    public float GetCell34() { return m34; }
    public void SetCell34(float value) { m34 = value; }
    public float GetCell40() { return m40; }
    public void SetCell40(float value) { m40 = value; }
    public float GetCell41() { return m41; }
    public void SetCell41(float value) { m41 = value; }
    public float GetCell42() { return m42; }
    public void SetCell42(float value) { m42 = value; }
    public float GetCell43() { return m43; }
    public void SetCell43(float value) { m43 = value; }
    public float GetCell44() { return m44; }
    public void SetCell44(float value) { m44 = value; }

    /// <summary>
    /// Both accessors go through a full 5x5 copy from ToArray. A new identity matrix gives 1 at
    /// [2,2] and 0 at [2,3]. A set copies out all 25 cells, changes one, and writes all 25 back.
    /// </summary>
    public float this[int row, int column]
    {
        get
        {
            CheckIndices(row, column);
            return ToArray()[row][column];
        }
        set
        {
            CheckIndices(row, column);
            float[][] values = ToArray();
            values[row][column] = value;
            SetFromArray(values);
        }
    }

    /// <summary>
    /// Returns a new jagged array on each call, so writing into the result does not change the
    /// matrix.
    /// </summary>
    public float[][] ToArray()
    {
        float[][] values = new float[5][];
        for (int i = 0; i < 5; i++)
        {
            values[i] = new float[5];
        }
        values[0][0] = m00;
        values[0][1] = m01;
        values[0][2] = m02;
        values[0][3] = m03;
        values[0][4] = m04;
        values[1][0] = m10;
        values[1][1] = m11;
        values[1][2] = m12;
        values[1][3] = m13;
        values[1][4] = m14;
        values[2][0] = m20;
        values[2][1] = m21;
        values[2][2] = m22;
        values[2][3] = m23;
        values[2][4] = m24;
        values[3][0] = m30;
        values[3][1] = m31;
        values[3][2] = m32;
        values[3][3] = m33;
        values[3][4] = m34;
        values[4][0] = m40;
        values[4][1] = m41;
        values[4][2] = m42;
        values[4][3] = m43;
        values[4][4] = m44;
        return values;
    }

    /// <summary>
    /// Both indices must lie in 0 to 4. For example, row 5 or column -1 throws
    /// ArgumentOutOfRangeException before any cell is read.
    /// </summary>
    private static void CheckIndices(int row, int column)
    {
        if (row < 0 || row >= 5)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700760), string.Format(ResourceStrings2.GetString(-923700739), 5));
        }
        if (column < 0 || column >= 5)
        {
            throw new System.ArgumentOutOfRangeException(ResourceStrings2.GetString(-923700814), string.Format(ResourceStrings2.GetString(-923700857), 5));
        }
    }

    /// <summary>
    /// Assumes a 5x5 shape and does no checks of its own. Callers validate the shape first, either
    /// in the array constructor or in CheckIndices on a copy from ToArray.
    /// </summary>
    private void SetFromArray(float[][] values)
    {
        m00 = values[0][0];
        m01 = values[0][1];
        m02 = values[0][2];
        m03 = values[0][3];
        m04 = values[0][4];
        m10 = values[1][0];
        m11 = values[1][1];
        m12 = values[1][2];
        m13 = values[1][3];
        m14 = values[1][4];
        m20 = values[2][0];
        m21 = values[2][1];
        m22 = values[2][2];
        m23 = values[2][3];
        m24 = values[2][4];
        m30 = values[3][0];
        m31 = values[3][1];
        m32 = values[3][2];
        m33 = values[3][3];
        m34 = values[3][4];
        m40 = values[4][0];
        m41 = values[4][1];
        m42 = values[4][2];
        m43 = values[4][3];
        m44 = values[4][4];
    }
}

internal sealed class NameMatchFilter2 : FormatMatcher
{
    public override bool Matches(IDrawingDocument document, string name)
    {
        // Rejects any document whose name is not in the known-name table, before any key is looked
        // at.
        if (!FormatMatcher.NameTable2.KnownNames.IsKnownName(document.__n579b6fa0eafd11ef9a15d81b()))
        {
            return false;
        }
        if (!document.Contains(ResourceStrings2.GetString(-923517906)))
        {
            // A document that lacks the key is accepted without a value check.
            return true;
        }
        string key = ResourceStrings2.GetString(-923517906);
        // The document's value is compared with the key text itself, ignoring case. The document
        // is accepted only when they differ, so a value equal to the key in any letter case is
        // rejected.
        return !key.Equals(document.GetValue(ResourceStrings2.GetString(-923517906)), System.StringComparison.OrdinalIgnoreCase);
    }
}

internal sealed class ListImageStyle : GradientParser
{
    /// <summary>
    /// A static lookup holding one keyword mapped to the default coded value, built once per type,
    /// as in InitialSizeDropStyle.
    /// </summary>
    private static Registry2<CodedValue> lookupTable;

    static ListImageStyle()
    {
        lookupTable = new Registry2<CodedValue>();
        lookupTable.droj(ResourceStrings2.GetString(-923326288), StyleCatalog.Primitives2.fjst);
    }

    public override string Keyword()
    {
        return ResourceStrings2.GetString(-923513742);
    }

    public override CssProperty GetValueType()
    {
        return CssProperty.ListStyleImage;
    }

    public override bool IsConstant()
    {
        return true;
    }

    public override CodedValue CreateDefault()
    {
        return StyleCatalog.Primitives2.fjst;
    }

    public override Registry2<CodedValue> GetLookupTable()
    {
        return lookupTable;
    }
}

internal sealed class ColorTreatmentEffect : RecordBase4
{
    private ElementHolder2 treatment;

    /// <summary>
    /// Does nothing until WriteValue has stored a treatment. Otherwise it reads the treatment's
    /// integer code, maps it through CodeMapper, and passes the mapped code to the buffer's current
    /// entry.
    /// </summary>
    public override void Accept(IDocumentState state)
    {
        IRecordBuffer buffer = (IRecordBuffer)state;
        if (this.treatment == null)
            return;
        int code = RecordBase4.GetInt(this.treatment);
        buffer.GetCurrent().__n63f2b0e7e23f8f5f2d9c5b57(CodeMapper.MapCode(code));
    }

    /// <summary>
    /// Both the name and the marker byte written in WriteMarker come from the same value, 88.
    /// </summary>
    public override string GetName() => RecordBase4.ToHexString(88);

    public override void WriteMarker(ExtendedBinaryWriter writer)
    {
        // Writes the treatment object before the single marker byte 88, so a reader meets the
        // object first and then the marker.
        RecordBase4.WriteObject(this.treatment, writer);
        writer.WriteByte((byte) 88);
    }

    protected internal override void WriteValue(ElementHolder2 holder)
    {
        // A holder whose payload is not ColorTreatment is ignored, and any treatment stored
        // earlier is kept.
        if (holder.GetPayload() != PrintCommand.ColorTreatment)
            return;
        this.treatment = holder;
    }

    public ElementHolder2 GetTreatment() => this.treatment;

    public void SetTreatment(ElementHolder2 value) => this.treatment = value;
}
