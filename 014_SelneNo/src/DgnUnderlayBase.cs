/*
 * Holds a DGN underlay entity's data as properties keyed by group code and writes them out as DXF
 * fields. The constructor creates each property and registers it with ColumnFactory: 340 header,
 * 010–030 position, 041–043 sizes, 050 rotation, 280–282 indices and 001–002 texts. The accessors
 * read or replace these properties. WriteData emits them in a fixed group-code order, followed by
 * the vertex list and xdata. Accessors that return a property object hand out the registered
 * object itself, while the double and string accessors go through its Value.
 */
using SelneNo;

[TagAttribute]
internal partial class DgnUnderlayBase : Component
{
    /// <summary>
    /// Point bound to group codes 010/020/030. The constructor registers it with this entity
    /// through SaveTo, and WriteData writes its X, Y and Z under those codes.
    /// </summary>
    private Vector3D position;
    /// <summary>
    /// Plain list that is not registered as a column; WriteData writes each point itself as an
    /// 11/21 pair. It starts empty, so an underlay with no points writes no vertex fields.
    /// </summary>
    private System.Collections.Generic.List<BindablePoint> vertices;

    public DgnUnderlayBase()
    {
        header = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad340, (DxfObject)this, StringDecoder.DecodeString(312964341));
        position = new Vector3D(CadGroupCode.Cad010, CadGroupCode.Cad020, CadGroupCode.Cad030);
        // SaveTo ties the point to this entity under the same name used by the other columns.
        // SetPosition only swaps the field and does not call SaveTo on the new vector.
        position.SaveTo(StringDecoder.DecodeString(312964341), this);
        sizeX = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad041, (DxfObject)this, StringDecoder.DecodeString(312964341));
        sizeY = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad042, (DxfObject)this, StringDecoder.DecodeString(312964341));
        sizeZ = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad043, (DxfObject)this, StringDecoder.DecodeString(312964341));
        // Each size gets 100 first, and IsSet is cleared afterwards. Whatever the assignment does
        // to the flag, each size ends up reading 100 with IsSet false.
        sizeX.Value = 100d;
        sizeY.Value = 100d;
        sizeZ.Value = 100d;
        sizeX.IsSet = false;
        sizeY.IsSet = false;
        sizeZ.IsSet = false;
        rotation = (DoubleProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad050, (DxfObject)this, StringDecoder.DecodeString(312964341));
        // The vector from __n47c8598d90d156c950b771d7 is registered the same way as position;
        // WriteData writes its X, Y and Z under codes 210, 220 and 230.
        __n47c8598d90d156c950b771d7().SaveTo(StringDecoder.DecodeString(312964341), this);
        colorIndex = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad280, (DxfObject)this, StringDecoder.DecodeString(312964341));
        fillIndex = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad281, (DxfObject)this, StringDecoder.DecodeString(312964341));
        lineIndex = (ShortProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad282, (DxfObject)this, StringDecoder.DecodeString(312964341));
        vertices = new System.Collections.Generic.List<BindablePoint>();
        nameText = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad001, (DxfObject)this, StringDecoder.DecodeString(312964341));
        descriptionText = (StringProperty)ColumnFactory.CreateAndRegisterColumn(CadGroupCode.Cad002, (DxfObject)this, StringDecoder.DecodeString(312964341));
    }

    public StringProperty GetHeader()
    {
        return header;
    }

    public void SetHeader(StringProperty value)
    {
        header = value;
    }

    public ShortProperty GetFillIndex()
    {
        return fillIndex;
    }

    public void SetFillIndex(ShortProperty value)
    {
        fillIndex = value;
    }

    public ShortProperty GetLineIndex()
    {
        return lineIndex;
    }

    public void SetLineIndex(ShortProperty value)
    {
        lineIndex = value;
    }

    public System.Collections.Generic.List<BindablePoint> GetVertices()
    {
        return vertices;
    }

    public void SetVertices(System.Collections.Generic.List<BindablePoint> value)
    {
        vertices = value;
    }

    public Vector3D GetPosition()
    {
        return position;
    }

    public void SetPosition(Vector3D value)
    {
        position = value;
    }

    public double GetRotation()
    {
        return rotation.Value;
    }

    public void SetRotation(double value)
    {
        rotation.Value = value;
    }

    public string GetNameText()
    {
        return nameText.Value;
    }

    public void SetNameText(string value)
    {
        nameText.Value = value;
    }

    public string GetDescriptionText()
    {
        return descriptionText.Value;
    }

    public void SetDescriptionText(string value)
    {
        descriptionText.Value = value;
    }

    public double GetSizeX()
    {
        return sizeX.Value;
    }

    public void SetSizeX(double value)
    {
        sizeX.Value = value;
    }

    public double GetSizeY()
    {
        return sizeY.Value;
    }

    public void SetSizeY(double value)
    {
        sizeY.Value = value;
    }

    public double GetSizeZ()
    {
        return sizeZ.Value;
    }

    public void SetSizeZ(double value)
    {
        sizeZ.Value = value;
    }

    public kfo GetColorIndex()
    {
        // The stored short is cast to kfo and SetColorIndex casts it back. WriteData writes the
        // raw short under code 280.
        return (kfo)colorIndex.Value;
    }

    public void SetColorIndex(kfo value)
    {
        colorIndex.Value = (short)value;
    }

    internal override void __nd0648ff5de115ffec6462e08(RecordVisitor visitor)
    {
        // Double dispatch: the visitor's VisitRecord32 overload receives this entity.
        visitor.VisitRecord32(this);
    }

    internal override void WriteData(DocumentWriter writer, SelneNo.StreamContainer container)
    {
        // Inherited fields are written first, then this entity's marker field, so the underlay's
        // own data follows the common data.
        SaveFields(writer, container, string.Empty, false);
        writer.WriteField(container, StringDecoder.DecodeString(312479576), StringDecoder.DecodeString(312964341), AutoCadVersion.NONE, 3, 1);
        // Header, fill index and line index are passed as property objects. Position, sizes,
        // rotation and color are passed as plain values read through the getters.
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad340, (ValueDescriptorBase)GetHeader(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad010, GetPosition().X, StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad020, GetPosition().Y, StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad030, GetPosition().Z, StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad041, GetSizeX(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad042, GetSizeY(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad043, GetSizeZ(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad050, GetRotation(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad210, __n47c8598d90d156c950b771d7().X, StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad220, __n47c8598d90d156c950b771d7().Y, StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad230, __n47c8598d90d156c950b771d7().Z, StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad280, (short)GetColorIndex(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad281, (ValueDescriptorBase)GetFillIndex(), StringDecoder.DecodeString(312964341));
        writer.WriteProperty(EntriesByHandle, container, CadGroupCode.Cad282, (ValueDescriptorBase)GetLineIndex(), StringDecoder.DecodeString(312964341));
        // Each point becomes two fields, code 11 for X and then 21 for Y. For example, points
        // (1,2) and (3,4) produce 11=1, 21=2, 11=3, 21=4, in list order.
        foreach (BindablePoint vertex in GetVertices())
        {
            int xCode = 11;
            int yCode = 21;
            writer.WriteField(container, xCode.ToString(), vertex.X, AutoCadVersion.NONE, 3, 1);
            writer.WriteField(container, yCode.ToString(), vertex.Y, AutoCadVersion.NONE, 3, 1);
        }

        // Xdata is written last, after all vertex pairs.
        writer.WriteXdata(container, XdataContainer);
    }
}
