[Tag]
internal sealed partial class BodyEntity : MetadataBlock
{
    public BodyEntity()
    {
        // Registers the group-code 70 short column with this entity and keeps the typed handle, so
        // GetBodyValue and SetBodyValue read and write that column's value.
        this.bodyValue = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad070, this, StringDecoder.DecodeString(312961780));
        this.SetMode(DxfEntityType.BODY);
    }

    public short GetBodyValue()
    {
        return this.bodyValue.Value;
    }

    public void SetBodyValue(short value)
    {
        this.bodyValue.Value = value;
    }

    internal override void Accept(RecordVisitor visitor)
    {
        visitor.VisitRecord14(this);
    }

    internal override void WriteContent(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        // Output is sequential: shared fields first, then a marker field, the group-code 70 value,
        // tags and extended data, so reordering these calls changes the written layout.
        this.SaveFields(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312961780), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad070, this.GetBodyValue(), StringDecoder.DecodeString(312961780));
        this.WriteTags(writer, stream);
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
