[Tag]
internal sealed partial class DimensionEntity3 : DimensionEntity2
{
    public DimensionEntity3()
    {
        this.SetMode(DxfEntityType.DIMENSION);
        this.SetBounds(MeshQuality.None);
        // All three points are attached to this entity under one shared name, the same name the
        // two columns below use.
        this.firstPoint.Attach(StringDecoder.DecodeString(312960173), this);
        this.secondPoint.Attach(StringDecoder.DecodeString(312960173), this);
        this.thirdPoint.Attach(StringDecoder.DecodeString(312960173), this);
        // Group codes 50 and 52 back the primary and secondary parameters, and the accessors below
        // only read and write these column objects' values.
        this.primaryParameter = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, this, StringDecoder.DecodeString(312960173));
        this.secondaryParameter = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad052, this, StringDecoder.DecodeString(312960173));
    }

    public double GetPrimary()
    {
        return (double)this.primaryParameter.Value;
    }

    public void SetPrimary(double value)
    {
        this.primaryParameter.Value = value;
    }

    public double GetSecondary()
    {
        return (double)this.secondaryParameter.Value;
    }

    public void SetSecondary(double value)
    {
        this.secondaryParameter.Value = value;
    }

    internal override void CopyFrom(DxfObject source)
    {
        // Base state is copied first; the two parameter columns are taken from the source only
        // when it is also a DimensionEntity3, otherwise this entity keeps its own.
        base.CopyFrom(source);
        DimensionEntity3 other = source as DimensionEntity3;
        if (other != null)
        {
            this.secondaryParameter = other.secondaryParameter;
            this.primaryParameter = other.primaryParameter;
        }
    }

    internal override void Save(DocumentWriter writer, SelneNo.StreamContainer stream)
    {
        // Writes metadata, a marker field, the coordinates, the current group-code 50 and 52
        // values, a second field and extended data in that order, because the stream is written
        // sequentially.
        this.WriteMetadata(writer, stream);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960134), AutoCadVersion.NONE, 3, 1);
        this.WriteCoordinates(writer, stream);
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad050, this.GetPrimary(), StringDecoder.DecodeString(312960173));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad052, this.GetSecondary(), StringDecoder.DecodeString(312960173));
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960173), AutoCadVersion.NONE, 3, 1);
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
