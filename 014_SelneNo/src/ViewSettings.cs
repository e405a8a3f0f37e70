/// <summary>
/// Holds the origin, rotation, offset and scale vectors, an opacity value and the inherited
/// extrusion of a TRACE entity, and writes them as group-coded properties. The constructor creates
/// each vector bound to three group codes and registers it with SaveTo. WriteSettings emits the
/// same codes in the same order, so a code added in one place needs its match in the other.
/// </summary>
[Tag]
internal sealed class ViewSettings : Component
{
    public ViewSettings()
    {
        // Each Set call must run before the SaveTo on its matching field, because SaveTo is called
        // on the field that the setter has just stored.
        SetEntityType(DxfEntityType.TRACE);
        GetExtrusion().SaveTo(StringDecoder.DecodeString(312964393), this);
        SetOrigin(new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030));
        origin.SaveTo(StringDecoder.DecodeString(312964393), this);
        SetRotation(new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031));
        rotation.SaveTo(StringDecoder.DecodeString(312964393), this);
        SetOffset(new Vector3D(CadGroupCode.Cad012, CadGroupCode.Cad022, CadGroupCode.Cad032));
        offset.SaveTo(StringDecoder.DecodeString(312964393), this);
        SetScale(new Vector3D(CadGroupCode.Cad013, CadGroupCode.Cad023, CadGroupCode.Cad033));
        scale.SaveTo(StringDecoder.DecodeString(312964393), this);
        // Opacity is kept as a column that is created and registered under group code Cad039, not
        // as a vector.
        opacity = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad039, this, StringDecoder.DecodeString(312964393));
    }

    public Vector3D GetRotation()
    {
        return this.rotation;
    }

    /// <summary>
    /// The setters only replace the reference; SaveTo runs only in the constructor, on the vectors
    /// created there.
    /// </summary>
    public void SetRotation(Vector3D rotation)
    {
        this.rotation = rotation;
    }

    public Vector3D GetScale()
    {
        return this.scale;
    }

    public void SetScale(Vector3D scale)
    {
        this.scale = scale;
    }

    public Vector3D GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(Vector3D offset)
    {
        this.offset = offset;
    }

    public double GetOpacity()
    {
        return (double)opacity.Value;
    }

    public void SetOpacity(double value)
    {
        opacity.Value = value;
    }

    public Vector3D GetOrigin()
    {
        return this.origin;
    }

    public void SetOrigin(Vector3D origin)
    {
        this.origin = origin;
    }

    internal override void WriteSettings(DocumentWriter writer, SelneNo.StreamContainer container)
    {
        // The entity header is written first, with an empty string and false, then one field, then
        // 16 properties. These are origin, rotation, offset and scale as X, Y and Z, then opacity,
        // then extrusion. X, Y and Z map to Cad01n, Cad02n and Cad03n, and extrusion maps to
        // Cad210 through Cad230.
        WriteEntityHeader(writer, container, string.Empty, false);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964393), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad010, GetOrigin().X, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad020, GetOrigin().Y, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad030, GetOrigin().Z, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad011, GetRotation().X, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad021, GetRotation().Y, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad031, GetRotation().Z, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad012, GetOffset().X, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad022, GetOffset().Y, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad032, GetOffset().Z, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad013, GetScale().X, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad023, GetScale().Y, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad033, GetScale().Z, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad039, GetOpacity(), StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad210, GetExtrusion().X, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad220, GetExtrusion().Y, StringDecoder.DecodeString(312964393));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad230, GetExtrusion().Z, StringDecoder.DecodeString(312964393));
        // Extended data is written last, after every property.
        writer.WriteXdata(container, XdataContainer);
    }

    /// <summary>
    /// Backing fields for the vectors; each one is replaced by its setter and read by WriteSettings
    /// through the getters.
    /// </summary>
    private Vector3D origin;
    private Vector3D rotation;
    private Vector3D offset;
    private Vector3D scale;
    private DoubleProperty opacity;
}
