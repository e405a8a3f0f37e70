/*
 * Models a CAD shape entity whose values live in typed attribute objects rather than plain fields.
 * The constructor creates thickness, width, name, height, depth and rotation attributes, registers
 * each with the entity, and sets an insertion point built from the Cad010, Cad020 and Cad030 ids.
 * Every getter and setter goes through those objects. WriteEntityData reads each value back
 * through the getters and emits it under its attribute id, followed by the GetFill point and the
 * header's extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadShapeEntity : CadEntity7
{
    /// <summary>
    /// Backing store for GetXData and SetXData; the constructor assigns it before its SaveTo call,
    /// so it is set after construction unless SetXData is later given null.
    /// </summary>
    private CadPoint insertionPoint;

    public CadShapeEntity()
    {
        this.SetEntityType(CadConsts.CadEntityTypeName.SHAPE);

        this.GetFill().SaveTo(StringTable.GetString(1522674373), this);
        // Each attribute object comes from the factory by its attribute id and is cast to a
        // concrete type; the accessors rely on these casts, and an id yielding another type would
        // make the cast throw here.
        this.thickness = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad039);
        this.SetXData(new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030));

        // Must follow the SetXData call above, since SaveTo is invoked on whatever point GetXData
        // returns at this moment.
        this.GetXData().SaveTo(StringTable.GetString(1522674373), this);
        this.width = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040);
        this.name = (CadStringEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad002);
        this.height = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad050);
        this.depth = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad041);
        this.rotation = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad051);

        // Registers the attribute objects in this order; the insertion point is not registered and
        // is kept only in the insertionPoint field.
        this.AddEntity(StringTable.GetString(1522674373), this.thickness);
        this.AddEntity(StringTable.GetString(1522674373), this.width);
        this.AddEntity(StringTable.GetString(1522674373), this.name);
        this.AddEntity(StringTable.GetString(1522674373), this.height);
        this.AddEntity(StringTable.GetString(1522674373), this.depth);
        this.AddEntity(StringTable.GetString(1522674373), this.rotation);
    }

    public CadPoint GetXData()
    {
        return this.insertionPoint;
    }

    public void SetXData(CadPoint value)
    {
        this.insertionPoint = value;
    }

    public string GetName()
    {
        return this.name.GetValue52();
    }

    public void SetName(string value)
    {
        this.name.SetValue(value);
    }

    public double GetRotation()
    {
        return (double)this.rotation.GetValue52();
    }

    public void SetRotation(double value)
    {
        this.rotation.SetValue(value);
    }

    public double GetHeight()
    {
        return (double)this.height.GetValue52();
    }

    public void SetHeight(double value)
    {
        this.height.SetValue(value);
    }

    public double GetWidth()
    {
        return (double)this.width.GetValue52();
    }

    public void SetWidth(double value)
    {
        this.width.SetValue(value);
    }

    public double GetThickness3()
    {
        return (double)this.thickness.GetValue52();
    }

    public void SetThickness(double value)
    {
        this.thickness.SetValue(value);
    }

    public double GetDepth()
    {
        return (double)this.depth.GetValue52();
    }

    public void SetDepth(double value)
    {
        this.depth.SetValue(value);
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        // Common entity data is written first, with an empty string and false, then the cmfj call,
        // before any shape-specific attribute.
        this.WriteEntity(writer, stream, string.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674373), CadConsts.CadAcadVersion.NONE, 3, 1);
        
        // Values are read back through the getters, so output reflects any setter calls made after
        // construction; the order is thickness, point X, Y, Z, width, name, height, depth,
        // rotation.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad039, this.GetThickness3(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad010, this.GetXData().GetX(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad020, this.GetXData().GetY(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad030, this.GetXData().GetZ(), StringTable.GetString(1522674373));
        
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad040, this.GetWidth(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad002, this.GetName(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad050, this.GetHeight(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad041, this.GetDepth(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad051, this.GetRotation(), StringTable.GetString(1522674373));
        // The GetFill point's coordinates go out under Cad210, Cad220 and Cad230, after every
        // shape attribute.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad210, this.GetFill().GetX(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad220, this.GetFill().GetY(), StringTable.GetString(1522674373));
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad230, this.GetFill().GetZ(), StringTable.GetString(1522674373));

        // Extended data from the header is written last, after all attribute values.
        writer.WriteExtendedData(stream, this.GetHeader());
    }
}
