/*
 * Defines a DXF DIMENSION entity that holds one 3D point and an angle. The constructor binds both
 * to attribute-backed properties registered under key "1". WriteEntityData writes them after the
 * shared entity data, followed by the extended data.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed class CadDimensionEntity2 : CadDimensionEntity3
{
    private CadPoint geometry;

    public CadDimensionEntity2()
    {
        this.SetEntityType(CadConsts.CadEntityTypeName.DIMENSION);
        this.geometry = new CadPoint(CadEntityAttribute.Cad015,
            CadEntityAttribute.Cad025,
            CadEntityAttribute.Cad035);
        // The factory result is cast, so an attribute that yields another property type throws
        // InvalidCastException here.
        this.cdbg = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad040);
        this.geometry.SaveTo("1", this);
        this.AddEntity("1", this.cdbg);
        this.SetExtensionData(CadEntityMode.Extended);
    }

    public double GetAngle() => (double)this.cdbg.GetValue52();

    public void SetAngle(double value) => this.cdbg.SetValue(value);

    public CadPoint GetGeometry() => this.geometry;

    public void SetGeometry(CadPoint value) => this.geometry = value;

    /// <summary>
    /// The base copy always runs. A source of any other type gets only that base copy, and geometry
    /// and angle keep their current values.
    /// </summary>
    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        if (source is not CadDimensionEntity2 other)
            return;

        this.geometry = other.geometry;
        this.cdbg = other.cdbg;
    }

    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream)
    {
        this.WriteEntityData4(writer, stream);
        writer.cmfj(stream, "  0", "1", CadConsts.CadAcadVersion.NONE, 3, 1);
        // These are the same attribute codes the constructor bound, so X, Y, Z and the angle are
        // written under the codes they were registered with.
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad015, this.GetGeometry().GetX(), "1");
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad025, this.GetGeometry().GetY(), "1");
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad035, this.GetGeometry().GetZ(), "1");
        writer.WriteAttribute(this.EntityTable, stream, CadEntityAttribute.Cad040, this.GetAngle(), "1");
        writer.WriteExtendedData(stream, this.GetHeader());
    }
}
