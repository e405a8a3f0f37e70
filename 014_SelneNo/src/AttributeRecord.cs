/*
 * Holds a short flag value, an int count, an optional binary payload and a name, each bound to a
 * DXF group code (70, 90, 310 and 1), and writes them in that order. The constructor registers the
 * three typed columns, starts the payload empty and sets the mode to DxfEntityType.OLEFRAME. The
 * get/set pairs go through the stored property objects, so WriteContent emits their current values
 * after the base fields and a header field, and ends with the extended data.
 */
using SelneNo;

[TagAttribute]
internal sealed partial class AttributeRecord : StyledElement
{
    public AttributeRecord() : base()
    {
        // All three columns share one key string; only the group code tells them apart.
        flags = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312963841));
        count = (IntProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad090, this, StringDecoder.DecodeString(312963841));
        data = new BinaryAttribute(CadGroupCode.Cad310, AttributeFlag.Optional);
        // Empty, not null: WriteContent reads its Length, and an empty payload is left out of the
        // output.
        data.Data = new byte[] {
        };
        name = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312963841));
        SetMode(DxfEntityType.OLEFRAME);
    }

    public string GetName()
    {
        return this.name.Value;
    }

    public void SetName(string newName)
    {
        name.Value = newName;
    }

    public byte[] GetData()
    {
        return data.Data;
    }

    public void SetData(byte[] value)
    {
        // A null array here makes WriteContent throw at its Length check.
        data.Data = value;
    }

    public int GetCount()
    {
        return count.Value;
    }

    public void SetCount(int value)
    {
        count.Value = value;
    }

    public short GetFlags()
    {
        return flags.Value;
    }

    public void SetFlags(short value)
    {
        flags.Value = value;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        visitor.VisitRecord16(this);
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer container)
    {
        SaveFields(writer, container, string.Empty, false);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312963841), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad070, GetFlags(), StringDecoder.DecodeString(312963841));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad090, GetCount(), StringDecoder.DecodeString(312963841));
        if (GetData().Length != 0)
        {
            // The payload goes out in pieces under group 310, with 254 passed as the last
            // argument.
            writer.WriteBinaryChunks(GetData(), container, CadGroupCode.Cad310, 254);
        }
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad001, GetName(), StringDecoder.DecodeString(312963841));
        writer.WriteXdata(container, XdataContainer);
    }
}
