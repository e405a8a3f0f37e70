/*
 * Models an entity holding two strings (a name and a caption) and two 3D vectors, and writes them
 * out under fixed group codes. The constructor passes DxfEntityType.TOLERANCE to axab, then
 * registers each value with this component, all under one shared decoded key. SerializeTo calls
 * axan and WriteField, then writes the properties in a fixed order: name, primary vector, caption,
 * the vector from __n47c8598d90d156c950b771d7, secondary vector, and finally the xdata.
 */
#nullable enable
[TagAttribute]
internal sealed class ShapeElement2 : Component {
    private Vector3D secondaryVector;
    private Vector3D primaryVector;
    private StringProperty nameProperty;
    private StringProperty captionProperty;
    public ShapeElement2() {
        axab(DxfEntityType.TOLERANCE);
        // The vector from __n47c8598d90d156c950b771d7 is registered before the name column, using
        // the same decoded key as every other column here.
        __n47c8598d90d156c950b771d7().SaveTo(StringDecoder.DecodeString(312964323), this);
        nameProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad003, this, StringDecoder.DecodeString(312964323));
        // Each Vector3D takes its X, Y and Z group codes, so primary uses 010/020/030 and
        // secondary 011/021/031, the same codes SerializeTo writes for them.
        primaryVector = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        primaryVector.SaveTo(StringDecoder.DecodeString(312964323), this);
        captionProperty = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, this, StringDecoder.DecodeString(312964323));
        secondaryVector = new Vector3D(CadGroupCode.Cad011, CadGroupCode.Cad021, CadGroupCode.Cad031);
        secondaryVector.SaveTo(StringDecoder.DecodeString(312964323), this);
    }
    public string GetName() {
        // The name and caption live in their registered columns, not in plain fields, so these
        // accessors read and write the column's Value.
        return nameProperty.Value;
    }
    public void SetName(string name) {
        nameProperty.Value = name;
    }
    public Vector3D GetSecondaryVector() {
        return secondaryVector;
    }
    public void SetSecondaryVector(Vector3D vector) {
        secondaryVector = vector;
    }
    public Vector3D GetPrimaryVector() {
        return primaryVector;
    }
    public void SetPrimaryVector(Vector3D vector) {
        // The vector setters only replace the field; SerializeTo reads through the getters, so it
        // writes whatever vector was set last.
        primaryVector = vector;
    }
    public string GetCaption() {
        return captionProperty.Value;
    }
    public void SetCaption(string caption) {
        captionProperty.Value = caption;
    }
    internal override void SerializeTo(DocumentWriter writer, SelneNo.StreamContainer stream) {
        axan(writer, stream, string.Empty, false);
        writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964323), AutoCadVersion.NONE, 3, 1);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad003, GetName(), StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad010, GetPrimaryVector().X, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad020, GetPrimaryVector().Y, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad030, GetPrimaryVector().Z, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad001, GetCaption(), StringDecoder.DecodeString(312964323));
        // This 210/220/230 triple comes from __n47c8598d90d156c950b771d7, not from either stored
        // vector.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad210, __n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad220, __n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad230, __n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad011, GetSecondaryVector().X, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad021, GetSecondaryVector().Y, StringDecoder.DecodeString(312964323));
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad031, GetSecondaryVector().Z, StringDecoder.DecodeString(312964323));
        // Xdata is written last, after every group-code property.
        writer.WriteXdata(stream, XdataContainer);
    }
}
