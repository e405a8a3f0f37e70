[Tag]
internal sealed partial class ShapeSettings2 : StyledElement
{
    /// <summary>
    /// Point whose X, Y and Z are registered and written under Cad010, Cad020 and Cad030.
    /// </summary>
    private Vector3D origin;
    /// <summary>
    /// Vector under Cad011, Cad021 and Cad031; SetNormal replaces the whole object, and
    /// WriteContent reads X, Y and Z from whichever object is held when it runs.
    /// </summary>
    private Vector3D normal;

    /// <summary>
    /// Registers each column on this element in the same group-code order WriteContent writes them,
    /// keeping typed references for the accessors below.
    /// </summary>
    public ShapeSettings2()
    {
        this.aiwu = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312962684));
        this.aiww = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312962684));
        this.origin = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        this.origin.SaveTo(StringDecoder.DecodeString(312962684), this);
        this.normal = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        this.normal.SaveTo(StringDecoder.DecodeString(312962684), this);
        this.aiwz = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, StringDecoder.DecodeString(312962684));
        this.aixa = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad072, this, StringDecoder.DecodeString(312962684));
        // The Cad073 column keeps no field; WriteContent fetches its value back from
        // EntriesByHandle.
        ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad073, this, StringDecoder.DecodeString(312962684));
        this.aixb = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312962684));
        // The Cad310 binary attribute is not registered through ColumnFactory and is written
        // separately in chunks. Starting it at an empty array lets GetPayload().Length be read
        // before any SetPayload.
        this.aiwv = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.HexString);
        this.aiwv.Data = new byte[0];
        this.aixc = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312962684));
        // Marks the element as an OLE2FRAME entity.
        this.SetMode(DxfEntityType.OLE2FRAME);
    }

    /// <summary>
    /// Label is the Cad001 string column, written last before the extended data.
    /// </summary>
    public string GetLabel()
    {
        return this.aixc.Value;
    }

    public void SetLabel(string value)
    {
        this.aixc.Value = value;
    }

    public byte[] GetPayload()
    {
        return this.aiwv.Data;
    }

    public void SetPayload(byte[] value)
    {
        this.aiwv.Data = value;
    }

    /// <summary>
    /// Layer is the int column registered under Cad090.
    /// </summary>
    public int GetLayer()
    {
        return this.aixb.Value;
    }

    public void SetLayer(int value)
    {
        this.aixb.Value = value;
    }

    /// <summary>
    /// Style is the Cad072 short column; Weight below is Cad071, Title Cad003 and Flags Cad070.
    /// </summary>
    public short GetStyle()
    {
        return this.aixa.Value;
    }

    public void SetStyle(short value)
    {
        this.aixa.Value = value;
    }

    public short GetWeight()
    {
        return this.aiwz.Value;
    }

    public void SetWeight(short value)
    {
        this.aiwz.Value = value;
    }

    public Vector3D GetNormal()
    {
        return this.normal;
    }

    public void SetNormal(Vector3D value)
    {
        this.normal = value;
    }

    public Vector3D GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(Vector3D value)
    {
        this.origin = value;
    }

    public string GetTitle()
    {
        return this.aiww.Value;
    }

    public void SetTitle(string value)
    {
        this.aiww.Value = value;
    }

    public short GetFlags()
    {
        return this.aiwu.Value;
    }

    public void SetFlags(short value)
    {
        this.aiwu.Value = value;
    }

    /// <summary>
    /// The visitor's VisitRecord15 receives this element.
    /// </summary>
    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord15(this);
    }

    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        // Base fields go out first with an empty prefix, then a field named by StringDecoder, then
        // this element's properties in group-code order.
        this.SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312962684), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad070, this.GetFlags(), StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad003, this.GetTitle(), StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad010, this.GetOrigin().X, StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad020, this.GetOrigin().Y, StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad030, this.GetOrigin().Z, StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad011, this.GetNormal().X, StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad021, this.GetNormal().Y, StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad031, this.GetNormal().Z, StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad071, this.GetWeight(), StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad072, this.GetStyle(), StringDecoder.DecodeString(312962684));
        // Cad073 has no accessor, so its current value is looked up in EntriesByHandle under the
        // same decoded key used at registration.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad073, EntriesByHandle[StringDecoder.DecodeString(312962684)][CadGroupCode.Cad073], StringDecoder.DecodeString(312962684));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad090, this.GetLayer(), StringDecoder.DecodeString(312962684));
        
        // An empty payload writes no Cad310 entries; otherwise WriteBinaryChunks receives it with
        // 0x40 as chunk argument.
        if (this.GetPayload().Length != 0)
        {
            writer.WriteBinaryChunks(this.GetPayload(), stream, CadGroupCode.Cad310, 0x40);
        }

        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad001, this.GetLabel(), StringDecoder.DecodeString(312962684));
        // Extended data from XdataContainer closes the record after Cad001.
        writer.WriteXdata(stream, XdataContainer);
    }
}
