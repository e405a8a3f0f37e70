/*
 * Holds the fields of an INSERT entity as group-code properties and writes them out in a fixed
 * group-code order. The constructor registers most properties with ColumnFactory under one decoded
 * entry key, and registers a second code 66 property under another key. The getters and setters
 * read and write the Value of these property objects. GetCode, SetCode and WriteContent all use
 * the IsSet flags of the two code 66 entries to choose which of them applies.
 */
using SelneNo;

[Tag]
internal sealed partial class DwgPropertyObject : Component
{
    private Vector3D origin;

    public DwgPropertyObject()
    {
        base.axab(DxfEntityType.INSERT);
        string entryKey = StringDecoder.DecodeString(312961132);
        // The object returned by __n47c8598d90d156c950b771d7 is saved under the main key;
        // WriteContent later reads its X, Y and Z for codes 210, 220 and 230.
        base.__n47c8598d90d156c950b771d7().SaveTo(entryKey, this);
        this.chzm = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad066, this, entryKey);
        // chzn is the only property registered here under the second key; it is the alternate code
        // 66 value used by GetCode and SetCode.
        this.chzn = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad066, this, StringDecoder.DecodeString(312963141));
        this.chzp = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, this, entryKey);
        // The origin is built from codes 10, 20 and 30 and saved under the main key with SaveTo,
        // not through ColumnFactory.
        this.origin = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        this.origin.SaveTo(entryKey, this);
        this.chzt = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, this, entryKey);
        this.chzu = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, this, entryKey);
        this.chzv = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, this, entryKey);
        this.chzq = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, entryKey);
        this.chzk = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, entryKey);
        this.chzr = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad071, this, entryKey);
        this.chzl = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad044, this, entryKey);
        this.chzs = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad045, this, entryKey);
        this.chzt.Value = 1.0;
        this.chzu.Value = 1.0;
        this.chzv.Value = 1.0;
        // IsSet is cleared after the 1.0 values are assigned, so codes 41 to 43 read back as 1.0
        // while flagged as not given.
        this.chzt.IsSet = false;
        this.chzu.IsSet = false;
        this.chzv.IsSet = false;
    }

    public short GetLineWeight()
    {
        return this.chzk.Value;
    }

    public void SetLineWeight(short value)
    {
        this.chzk.Value = value;
    }

    public double GetOpacity()
    {
        return this.chzl.Value;
    }

    public void SetOpacity(double value)
    {
        this.chzl.Value = value;
    }

    public short GetCode()
    {
        // The alternate is used only when the main code 66 entry is unset and the alternate entry
        // is set. Example: main unset and alternate set returns chzn.Value. Every other case
        // returns chzm.Value, including the case where both are unset.
        if (!base.EntriesByHandle[StringDecoder.DecodeString(312961132)][CadGroupCode.Cad066].IsSet && base.EntriesByHandle[StringDecoder.DecodeString(312963141)][CadGroupCode.Cad066].IsSet)
        {
            return this.chzn.Value;
        }
        return this.chzm.Value;
    }

    public void SetCode(short value)
    {
        // Uses the same test as GetCode, so a value set here is the one GetCode reads back.
        if (!base.EntriesByHandle[StringDecoder.DecodeString(312961132)][CadGroupCode.Cad066].IsSet && base.EntriesByHandle[StringDecoder.DecodeString(312963141)][CadGroupCode.Cad066].IsSet)
        {
            this.chzn.Value = value;
        }
        else
        {
            this.chzm.Value = value;
        }
    }

    public Vector3D GetOrigin()
    {
        return this.origin;
    }

    public string GetLabel()
    {
        return this.chzp.Value;
    }

    public void SetLabel(string value)
    {
        this.chzp.Value = value;
    }

    public double GetRotation()
    {
        return this.chzq.Value;
    }

    public void SetRotation(double value)
    {
        this.chzq.Value = value;
    }

    public short GetFillPattern()
    {
        return this.chzr.Value;
    }

    public void SetFillPattern(short value)
    {
        this.chzr.Value = value;
    }

    public double GetScale()
    {
        return this.chzs.Value;
    }

    public void SetScale(double value)
    {
        this.chzs.Value = value;
    }

    public double GetOffsetX()
    {
        return this.chzt.Value;
    }

    public void SetOffsetX(double value)
    {
        this.chzt.Value = value;
    }

    public double GetOffsetY()
    {
        return this.chzu.Value;
    }

    public void SetOffsetY(double value)
    {
        this.chzu.Value = value;
    }

    public double GetOffsetZ()
    {
        return this.chzv.Value;
    }

    public void SetOffsetZ(double value)
    {
        this.chzv.Value = value;
    }

    public override DwgObjectKind2 DwgObjectType
    {
        get
        {
            return DwgObjectKind2.INSERT;
        }
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord75(this);
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        axan(writer, stream, string.Empty, false);
        // The decoded main entry key string is itself written as the value of this field.
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961132), AutoCadVersion.NONE, 3, 1);
        // The code 66 value is written under the key whose entry is set, with the main key checked
        // first. When neither is set, it is still written, under the main key.
        if (base.EntriesByHandle[StringDecoder.DecodeString(312961132)][CadGroupCode.Cad066].IsSet)
        {
            writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad066, GetCode(), StringDecoder.DecodeString(312961132));
        }
        else if (base.EntriesByHandle[StringDecoder.DecodeString(312963141)][CadGroupCode.Cad066].IsSet)
        {
            writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad066, GetCode(), StringDecoder.DecodeString(312963141));
        }
        else
        {
            writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad066, GetCode(), StringDecoder.DecodeString(312961132));
        }
        // The label and origin are written with WriteField and literal codes; the remaining values
        // go through WriteProperty with EntriesByHandle and the main key.
        writer.WriteField(stream, "2", GetLabel(), AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "10", GetOrigin().X, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "20", GetOrigin().Y, AutoCadVersion.NONE, 3, 1);
        writer.WriteField(stream, "30", GetOrigin().Z, AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad041, GetOffsetX(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad042, GetOffsetY(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad043, GetOffsetZ(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad050, GetRotation(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad070, GetLineWeight(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad071, GetFillPattern(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad044, GetOpacity(), StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad045, GetScale(), StringDecoder.DecodeString(312961132));
        // Codes 210 to 230 come from the object saved in the constructor, not from a property of
        // this class.
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad210, base.__n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad220, base.__n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312961132));
        writer.WriteProperty(base.EntriesByHandle, stream, CadGroupCode.Cad230, base.__n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312961132));
        // Xdata is written last, after all group codes.
        writer.WriteXdata(stream, base.XdataContainer);
    }
}
