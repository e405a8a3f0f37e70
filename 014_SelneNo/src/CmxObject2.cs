/*
 * Holds a vertex-mode entity whose properties are typed columns created per group code, and writes
 * them back out. The constructor builds each column through the factory. Paired accessors read and
 * write the column values. WriteProperties emits every column under its group code, and
 * WriteContent saves the base fields first and then adds one extra field unless the instance is a
 * VertexSettings.
 */
using SelneNo;

internal partial class CmxObject2 : StyledElement, ICurveSettings, ITextStyleNode, IDwgObject, DatabaseObject, ICadHandleOwner
{
    /// <summary>
    /// The X, Y and Z components are written under group codes 10, 20 and 30.
    /// </summary>
    internal Vector3D position;

    public CmxObject2()
    {
        SetMode(DxfEntityType.VERTEX);
        // Each cast expects the factory to return the property type for that group code; any other
        // type throws InvalidCastException here.
        scaleX = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad040);
        scaleY = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad041);
        rotation = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad042);
        brightness = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad070);
        opacity = (DoubleProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad050);
        contrast = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad071);
        hue = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad072);
        saturation = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad073);
        gamma = (ShortProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad074);
        layerIndex = (IntProperty)ColumnFactory.CreateColumn(CadGroupCode.Cad091);
        position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
    }

    /// <summary>
    /// Despite its name, this returns the position vector.
    /// </summary>
    public Vector3D GetCurveType() { return position; }

    public void SetCurveType(Vector3D value) { position = value; }

    public DoubleProperty Rotation() { return rotation; }
    public void SetRotation(DoubleProperty value) { rotation = value; }
    /// <summary>
    /// The accessor names differ from the columns they use: tension is stored in opacity (code 50)
    /// and bias in scaleY (code 41).
    /// </summary>
    public double GetTension() { return opacity.Value; }
    public void SetTension(double value)
    {
        opacity.Value = value;
    }
    public double GetBias() { return scaleY.Value; }
    public void SetBias(double value) { scaleY.Value = value; }
    /// <summary>
    /// Start index uses brightness (70), end index contrast (71), step X hue (72), step Y
    /// saturation (73) and offset X gamma (74).
    /// </summary>
    public short GetStartIndex() { return brightness.Value; }
    public void SetStartIndex(short value) { brightness.Value = value; }
    public short GetEndIndex() { return contrast.Value; }
    public void SetEndIndex(short value) { contrast.Value = value; }
    public short GetStepX() { return hue.Value; }
    public void SetStepX(short value) { hue.Value = value; }
    public short GetStepY() { return saturation.Value; }
    public void SetStepY(short value) { saturation.Value = value; }
    public short GetOffsetX() { return gamma.Value; }
    public void SetOffsetX(short value) { gamma.Value = value; }
    /// <summary>
    /// Scale uses scaleX (40) and sample count uses layerIndex (91).
    /// </summary>
    public double GetScale() { return scaleX.Value; }
    public void SetScale(double value) { scaleX.Value = value; }
    public int GetSampleCount() { return layerIndex.Value; }
    public void SetSampleCount(int value) { layerIndex.Value = value; }

    /// <summary>
    /// Codes are written in the listed order, not sorted, so code 50 comes after 70.
    /// </summary>
    internal void WriteProperties(DocumentWriter writer, StreamContainer stream, string prefix)
    {
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad010, GetCurveType().X, prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad020, GetCurveType().Y, prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad030, GetCurveType().Z, prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad040, GetScale(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad041, GetBias(), prefix);
        // Rotation is passed as the DoubleProperty object rather than its value, so a different
        // writer overload is chosen here.
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad042, Rotation(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad070, GetStartIndex(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad050, GetTension(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad071, GetEndIndex(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad072, GetStepX(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad073, GetStepY(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad074, GetOffsetX(), prefix);
        writer.WriteProperty(EntriesByHandle, stream, CadGroupCode.Cad091, GetSampleCount(), prefix);
    }

    internal override void WriteContent(DocumentWriter writer, StreamContainer stream)
    {
        // The base fields are written first, so the extra field below follows them in the stream.
        SaveFields(writer, stream, string.Empty, false);

        // VertexSettings instances skip this field. Every other instance writes it with version
        // 1012 and the trailing integers 3 and 1.
        if (!(this is VertexSettings))
        {
            writer.WriteField(stream, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312960060), AutoCadVersion.Version1012, 3, 1);
        }
    }
}
