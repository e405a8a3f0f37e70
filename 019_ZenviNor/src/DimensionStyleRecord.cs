/*
 * Reads a dimension style entry into a CadDimensionStyleTable. ShouldReadChildren copies the text
 * value into StyleName, then runs nine segment hooks and reads one bit. The hooks are empty here,
 * so subclasses supply the real fields. ReadTail resolves the trailing object references into
 * handle strings on the same table. ReadCommonData registers that table in the document's
 * dimension dictionary under the text value. OnOwnerObjectAttached can swap in a different table,
 * and later calls then write into it.
 */
using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using ZenviNor.FileFormats.Cad.CadTables;
using ZenviNor.FileFormats.Cad.Dwg.AcDBObjects;

internal class DimensionStyleRecord : CadOwnedObjectEntry
{
    /// <summary>
    /// Format string fetched once from the resource table and used for every handle string this
    /// record produces.
    /// </summary>
    private static readonly string HandleFormat = ResourceStrings2.GetString(-923316904);

    private ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable dimStyle;
    public DimensionStyleRecord(ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable value,ZenviNor.FileFormats.Cad.Dwg.AcDBObjects.AcDbObjectType objType, DimensionData reader): base(value,objType,reader)        {
        this.dimStyle = value;
    }

    public ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable GetDimensionStyle()
    {
        return this.dimStyle;
    }

    public override void ReadCommonData(CadDocument2 document)
    {
        CadDimensionDictionary d = document.GetDimensions();
        d.Add(this.GetTextValue(), this.GetDimensionStyle());
    }
   
    /// <summary>
    /// Each ReadObjectRef consumes the next reference in a fixed order: owner, the reactors, the
    /// hard owner (only when not compound dependent), the dictionary, then the text style. Dropping
    /// or reordering a read shifts every later handle.
    /// </summary>
    protected override void ReadTail()
    {
        long obj_num;
        HandleEntry mainHandle = this.ReadObjectRef();
        ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable bt =  this.GetDimensionStyle();
        obj_num = this.ComputeRelativeHandle(mainHandle);
        bt.SoftOwner = obj_num.ToString(HandleFormat);
        // Numreactors must already hold the reactor count. Zero reads no reactor refs. Reactors is
        // appended to, not cleared.
        for (int i = 0; i < this.GetDimensionStyle().Numreactors; i++)
        {
            this.GetDimensionStyle().Reactors.Add((this.ComputeRelativeHandle(this.ReadObjectRef())).ToString(HandleFormat));
        }

        if (!this.IsCompoundDependent)
        {
            this.GetDimensionStyle().HardOwner = (this.ComputeRelativeHandle(this.ReadObjectRef())).ToString(HandleFormat);
        }
        obj_num = this.ComputeRelativeHandle(this.ReadObjectRef()); // Dimension styles Dictionary(Not used)

        obj_num = this.ComputeRelativeHandle(this.ReadObjectRef());

        this.GetDimensionStyle().Dimtxsty = obj_num.ToString(HandleFormat);
    }

    /// <summary>
    /// The hooks run in numeric order even though they are declared in a different order. The
    /// method always returns true.
    /// </summary>
    public override bool ShouldReadChildren()
    {
        this.GetDimensionStyle().StyleName = this.GetTextValue();
        this.ReadSegment1();
        this.ReadSegment2();
        this.ReadSegment3();
        this.ReadSegment4();
        this.ReadSegment5();
        this.ReadSegment6();
        this.ReadSegment7();
        this.ReadSegment8();
        this.ReadSegment9();
        this.ReadBit();
        return true;
    }

    /// <summary>
    /// Returns StyleName, which ShouldReadChildren fills from the text value, so it is meaningful
    /// only after that call.
    /// </summary>
    protected override string GetHandleString()
    {
        return this.GetDimensionStyle().StyleName;
    }

    protected override bool GetIsLinked()
    {
        return false;
    }
    protected override bool GetIsShared()
    {
        return false;
    }
    protected virtual void ReadSegment1()
    {
    }

    protected virtual void ReadSegment2()
    {
    }

    protected virtual void ReadSegment3()
    {
    }

    protected virtual void ReadSegment4()
    {
    }

    protected virtual void ReadSegment6()
    {
    }

    protected virtual void ReadSegment9()
    {
    }

    protected virtual void ReadSegment5()
    {
    }

    protected virtual void ReadSegment7()
    {
    }

    protected virtual void ReadSegment8()
    {
    }


    /// <summary>
    /// Consumes two shorts and a byte value but returns only the first short, so the stream still
    /// advances past all three.
    /// </summary>
    protected short ReadShortPair() 
    {
        short val = this.ReadShort();
        short val15 = this.ReadShort();
        this.ReadByteValue();
        return val;
    }

    /// <summary>
    /// Later GetDimensionStyle calls, including those in ReadTail and ShouldReadChildren, then
    /// target this owner.
    /// </summary>
    protected override void OnOwnerObjectAttached(CadOwnedObjectBase owner)
    {
        this.dimStyle = (ZenviNor.FileFormats.Cad.CadTables.CadDimensionStyleTable)owner;
    }
}
