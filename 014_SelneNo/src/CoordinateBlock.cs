/*
 * Keeps four 3D vectors, origin, scale, offset and rotation, on a DXF object marked as a DIMENSION
 * entity, and writes each component as its own group-coded property. The constructor pairs every
 * vector with the group codes that Save later writes its X, Y and Z under. CopyFrom carries the
 * vectors over from another block. Save emits the metadata, one field, the twelve components and
 * finally the xdata.
 */
using SelneNo;

[Tag]
internal sealed class CoordinateBlock : ImageMetadata2
{
    private Vector3D rotation;
    private Vector3D origin;
    private Vector3D scale;
    private Vector3D offset;

    public CoordinateBlock()
    {
        // Each vector is built from the same three group codes that Save uses for its components,
        // so a code changed here must also change in Save to keep the pairing.
        this.SetOrigin2(new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033));
        this.SetScale(new Vector3D(CadGroupCode.Cad014, CadGroupCode.Cad024, CadGroupCode.Cad034));
        this.SetOffset2(new Vector3D(CadGroupCode.Cad015, CadGroupCode.Cad025, CadGroupCode.Cad035));
        this.SetRotation(new Vector3D(CadGroupCode.Cad016, CadGroupCode.Cad026, CadGroupCode.Cad036));
        this.GetOrigin3().SaveTo(StringDecoder.DecodeString(312960230), this);
        this.GetScale2().SaveTo(StringDecoder.DecodeString(312960230), this);
        this.GetOffset2().SaveTo(StringDecoder.DecodeString(312960230), this);
        this.GetRotation().SaveTo(StringDecoder.DecodeString(312960230), this);
        // Every new block starts as a DIMENSION entity with its bounds set to MeshQuality.High.
        this.SetEntityType(DxfEntityType.DIMENSION);
        this.SetBounds(MeshQuality.High);
    }

    public Vector3D GetRotation()
    {
        return this.rotation;
    }

    public void SetRotation(Vector3D value)
    {
        this.rotation = value;
    }

    public Vector3D GetOrigin3()
    {
        return this.origin;
    }

    public void SetOrigin2(Vector3D value)
    {
        this.origin = value;
    }

    public Vector3D GetScale2()
    {
        return this.scale;
    }

    public void SetScale(Vector3D value)
    {
        this.scale = value;
    }

    public Vector3D GetOffset2()
    {
        return this.offset;
    }

    public void SetOffset2(Vector3D value)
    {
        this.offset = value;
    }

    internal override void CopyFrom(DxfObject sourceObject)
    {
        // Base state is copied first. The vectors are taken over only when the source is also a
        // CoordinateBlock; any other source leaves this block's vectors as they were.
        base.CopyFrom(sourceObject);
        var source = sourceObject as CoordinateBlock;

        if (source != null)
        {
            this.origin = source.origin;
            this.scale = source.scale;
            this.SetOffset2(source.GetOffset2());
            this.SetRotation(source.GetRotation());
        }
    }

    internal override void Save(DocumentWriter writer, StreamContainer stream)
    {
        this.WriteMetadata(writer, stream);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960230), AutoCadVersion.NONE, 3, 1);
        // Component codes follow one grid: the tens digit gives the axis (1 for X, 2 for Y, 3 for
        // Z) and the ones digit gives the vector (3 origin, 4 scale, 5 offset, 6 rotation), so
        // rotation Y goes out under Cad026.
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad013, this.GetOrigin3().X, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad023, this.GetOrigin3().Y, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad033, this.GetOrigin3().Z, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad014, this.GetScale2().X, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad024, this.GetScale2().Y, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad034, this.GetScale2().Z, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad015, this.GetOffset2().X, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad025, this.GetOffset2().Y, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad035, this.GetOffset2().Z, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad016, this.GetRotation().X, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad026, this.GetRotation().Y, StringDecoder.DecodeString(312960230));
        writer.WriteProperty(this.EntriesByHandle, stream, CadGroupCode.Cad036, this.GetRotation().Z, StringDecoder.DecodeString(312960230));
        // Xdata is written after all twelve components and closes the block's output.
        writer.WriteXdata(stream, this.XdataContainer);
    }
}
