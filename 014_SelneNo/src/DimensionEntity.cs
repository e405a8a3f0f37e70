/*
 * Represents a dimension entity with a start point and an end point and writes them out. The
 * constructor sets the entity kind and bounds, builds each point from its own three group codes,
 * and calls SaveTo on both with the same decoded key and this entity. Save writes the base
 * metadata and one field, then the six coordinates under the same group codes the constructor
 * used, and the xdata last.
 */
using SelneNo;

[TagAttribute]
internal sealed class DimensionEntity : ImageMetadata2
{
    private Vector3D startPoint;

    private Vector3D endPoint;

    public DimensionEntity()
    {
        this.SetMode(DxfEntityType.DIMENSION);
        this.SetBounds(MeshQuality.Cad006);
        this.SetStartPoint(new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033));
        this.SetEndPoint(new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034));
        // Acts on the two vectors created just above; a vector set later through a setter does not
        // go through this call.
        this.startPoint.SaveTo(StringDecoder.DecodeString(312960123),
            this);
        this.endPoint.SaveTo(StringDecoder.DecodeString(312960123),
            this);
    }

    public Vector3D GetStartPoint()
    {
        return this.startPoint;
    }

    public void SetStartPoint(Vector3D value)
    {
        this.startPoint = value;
    }

    public Vector3D GetEndPoint()
    {
        return this.endPoint;
    }

    public void SetEndPoint(Vector3D value)
    {
        this.endPoint = value;
    }

    public override DwgObjectKind2 DwgObjectType
    {
        get { return DwgObjectKind2.Cex031; }
    }

    internal override void Save(DocumentWriter writer, StreamContainer stream)
    {
        this.WriteMetadata(writer, stream);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960123),
            AutoCadVersion.NONE, ((short) 3), 1);
        // X, Y and Z are read at write time, so Save reflects the current points, written as start
        // X, Y, Z and then end X, Y, Z.
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad013, this.GetStartPoint().X,
            StringDecoder.DecodeString(312960123));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad023, this.GetStartPoint().Y,
            StringDecoder.DecodeString(312960123));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad033, this.GetStartPoint().Z,
            StringDecoder.DecodeString(312960123));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad014, this.GetEndPoint().X,
            StringDecoder.DecodeString(312960123));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad024, this.GetEndPoint().Y,
            StringDecoder.DecodeString(312960123));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad034, this.GetEndPoint().Z,
            StringDecoder.DecodeString(312960123));
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
