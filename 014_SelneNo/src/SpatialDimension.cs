[TagAttribute]
internal sealed partial class SpatialDimension : ImageMetadata2
{
    /// <summary>
    /// Stores the vector whose X, Y and Z map to group codes 15, 25 and 35. Save writes it under
    /// those codes.
    /// </summary>
    private Vector3D position;

    public SpatialDimension()
    {
        axab(DxfEntityType.DIMENSION);
        position = new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035);
        celh = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);

        // The vector and the code-40 property are registered on this object under the same decoded
        // key, and Save uses that key as its type label too.
        position.SaveTo(StringDecoder.DecodeString(312960086), this);
        AddEntry(StringDecoder.DecodeString(312960086), celh);
        // The bounds are set after both properties are registered.
        SetBounds(MeshQuality.Level3);
    }

    public double GetAngle2()
    {
        return (double)celh.Value;
    }

    public void SetAngle2(double value)
    {
        celh.Value = value;
    }

    /// <summary>
    /// Gets dimension view direction
    /// DXF: [CadGroupCode.Cad015 -  CadGroupCode.Cad035] X, Y, Z
    /// </summary>
    public Vector3D GetPosition()
    {
        return position;
    }

    /// <summary>
    /// Sets dimension view direction
    /// DXF: [CadGroupCode.Cad015 -  CadGroupCode.Cad035] X, Y, Z
    /// </summary>
    public void SetPosition(Vector3D value)
    {
        // Only the field is replaced; unlike the constructor, this does not call SaveTo for the
        // new vector.
        position = value;
    }

    /// <summary>
    /// Copies the values of another object
    /// </summary>
    /// <param name="source">The source object.</param>
    internal override void CopyFrom(DxfObject source)
    {
        base.CopyFrom(source);

        // When the source is a different type, only the base state is copied.
        if (source is SpatialDimension otherStyle)
        {
            // The source's position and celh are assigned straight to the fields, without the
            // SaveTo or AddEntry calls the constructor makes.
            position = otherStyle.position;
            celh = otherStyle.celh;
        }
    }

    internal override void Save(DocumentWriter writer, SelneNo.StreamContainer streamContainer)
    {
        // Metadata goes first, then the label field, then codes 15, 25, 35 and 40, and extended
        // data last.
        WriteMetadata(writer, streamContainer);
        writer.WriteField(streamContainer, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960086), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad015, GetPosition().X, StringDecoder.DecodeString(312960086));
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad025, GetPosition().Y, StringDecoder.DecodeString(312960086));
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad035, GetPosition().Z, StringDecoder.DecodeString(312960086));
        writer.WriteProperty(EntriesByHandle, streamContainer, CadGroupCode.Cad040, GetAngle2(), StringDecoder.DecodeString(312960086));
        writer.WriteXdata(streamContainer, XdataContainer);
    }

}
