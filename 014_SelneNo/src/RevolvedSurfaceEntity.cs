[LabelAttribute]
internal sealed partial class RevolvedSurfaceEntity : PlaneSurfaceEntity
{
    /// <summary>
    /// Two 3D points whose coordinates are separate attributes: Cad010/Cad020/Cad030 for the first
    /// and Cad011/Cad021/Cad031 for the second.
    /// </summary>
    private CadPoint firstPoint;
    private CadPoint secondPoint;
    /// <summary>
    /// Weights are written one by one under the text 42 in WriteEntityData. The list starts empty.
    /// </summary>
    private System.Collections.Generic.List<double> weights;

    /// <summary>
    /// Creates every attribute object up front and ties each to this entity under one fixed
    /// subclass name, so a freshly built entity has a value object for every field WriteEntityData
    /// writes.
    /// </summary>
    public RevolvedSurfaceEntity() : base()
    {
        this.SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.REVOLVEDSURFACE);
        // Both markers use Cad090 as their attribute.
        this.subclassMarker = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        this.extendedSubclassMarker = new CadInt32EntityProperty(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad090);
        this.previewData = (CadBinaryEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310);
        // Preview data starts as an empty byte array rather than null, because WriteEntityData
        // reads GetBinaryValue from it.
        this.previewData.SetBinaryValue(new byte[0]);
        this.firstPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
        // SaveTo ties the point to this entity under the same subclass name as the scalar
        // attributes below.
        this.firstPoint.SaveTo(StringTable.GetString(1522674177), (CadDocumentBase)this);
        this.secondPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
        this.secondPoint.SaveTo(StringTable.GetString(1522674177), (CadDocumentBase)this);
        this.sweepAngle = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad040, (CadDocumentBase)this, StringTable.GetString(1522674177));
        this.twistAngle = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad041, (CadDocumentBase)this, StringTable.GetString(1522674177));
        // A capacity of 16 only pre-sizes the list; no weights are added.
        this.weights = new System.Collections.Generic.List<double>(16);
        this.radius = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad043, (CadDocumentBase)this, StringTable.GetString(1522674177));
        this.scale = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad044, (CadDocumentBase)this, StringTable.GetString(1522674177));
        this.offset = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad045, (CadDocumentBase)this, StringTable.GetString(1522674177));
        this.thickness = (CadDoubleProperty)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad046, (CadDocumentBase)this, StringTable.GetString(1522674177));
        this.isClosed = (CadBoolEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad290, (CadDocumentBase)this, StringTable.GetString(1522674177));
        this.isClosedV = (CadBoolEntry)(object)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad291, (CadDocumentBase)this, StringTable.GetString(1522674177));
    }

    /// <summary>
    /// Getters return, and setters replace, the attribute objects themselves. The object a getter
    /// returns is the one WriteEntityData writes, so changing its value changes the output.
    /// </summary>
    public CadInt32EntityProperty GetExtendedSubclassMarker()
    {
        return this.extendedSubclassMarker;
    }

    public void SetExtendedSubclassMarker(CadInt32EntityProperty value)
    {
        this.extendedSubclassMarker = value;
    }

    public CadPoint GetFirstPoint()
    {
        return this.firstPoint;
    }

    public void SetFirstPoint(CadPoint value)
    {
        this.firstPoint = value;
    }

    public CadPoint GetSecondPoint()
    {
        return this.secondPoint;
    }

    public void SetSecondPoint(CadPoint value)
    {
        this.secondPoint = value;
    }

    public CadBinaryEntry GetPreviewData()
    {
        return this.previewData;
    }

    public void SetPreviewData(CadBinaryEntry value)
    {
        this.previewData = value;
    }

    public CadBoolEntry GetIsClosedV()
    {
        return this.isClosedV;
    }

    public void SetIsClosedV(CadBoolEntry value)
    {
        this.isClosedV = value;
    }

    public CadDoubleProperty GetRadius()
    {
        return this.radius;
    }

    public void SetRadius(CadDoubleProperty value)
    {
        this.radius = value;
    }

    public CadDoubleProperty GetOffset()
    {
        return this.offset;
    }

    public void SetOffset(CadDoubleProperty value)
    {
        this.offset = value;
    }

    public CadInt32EntityProperty GetSubclassMarker()
    {
        return this.subclassMarker;
    }

    public void SetSubclassMarker(CadInt32EntityProperty value)
    {
        this.subclassMarker = value;
    }

    public CadDoubleProperty GetSweepAngle()
    {
        return this.sweepAngle;
    }

    public void SetSweepAngle(CadDoubleProperty value)
    {
        this.sweepAngle = value;
    }

    public CadBoolEntry GetIsClosed()
    {
        return this.isClosed;
    }

    public void SetIsClosed(CadBoolEntry value)
    {
        this.isClosed = value;
    }

    public CadDoubleProperty GetTwistAngle()
    {
        return this.twistAngle;
    }

    public void SetTwistAngle(CadDoubleProperty value)
    {
        this.twistAngle = value;
    }

    public CadDoubleProperty GetScale()
    {
        return this.scale;
    }

    public void SetScale(CadDoubleProperty value)
    {
        this.scale = value;
    }

    /// <summary>
    /// Returns the live list, so entries a caller adds are written as extra weights. A null list
    /// given to SetWeights makes WriteEntityData throw when it enumerates the list.
    /// </summary>
    public System.Collections.Generic.List<double> GetWeights()
    {
        return this.weights;
    }

    public void SetWeights(System.Collections.Generic.List<double> value)
    {
        this.weights = value;
    }

    public CadDoubleProperty GetThickness7()
    {
        return this.thickness;
    }

    public void SetThickness(CadDoubleProperty value)
    {
        this.thickness = value;
    }

    /// <summary>
    /// Dispatches to the visitor's VisitEntity62 overload for this entity.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity62(this);
    }

    /// <summary>
    /// Writes in a fixed order: shared entity data, the body, the subclass name, the two markers,
    /// the preview bytes, both points as x, y, z, the two angles, each weight, the remaining
    /// scalars, the closed flags and finally the extended data. Reordering these calls reorders the
    /// output.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream)
    {
        this.WriteEntity(writer, stream, string.Empty, false);
        this.WriteEntityBody(writer, stream);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674177), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, (short)3, (byte)1);
        writer.WriteValue(stream, this.GetSubclassMarker());
        writer.WriteValue(stream, this.GetExtendedSubclassMarker());
        // Preview bytes go out through WriteByteChunks with attribute Cad310 and the value 254.
        writer.WriteByteChunks(this.GetPreviewData().GetBinaryValue(), stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad310, 254);
        writer.WriteValue(stream, this.GetFirstPoint().GetXSource());
        writer.WriteValue(stream, this.GetFirstPoint().GetYSource());
        // The z value comes from GetZAttribute, while x and y use the GetXSource and GetYSource
        // accessors.
        writer.WriteValue(stream, this.GetFirstPoint().GetZAttribute());
        writer.WriteValue(stream, this.GetSecondPoint().GetXSource());
        writer.WriteValue(stream, this.GetSecondPoint().GetYSource());
        writer.WriteValue(stream, this.GetSecondPoint().GetZAttribute());
        writer.WriteValue(stream, this.GetSweepAngle());
        writer.WriteValue(stream, this.GetTwistAngle());
        // Each weight goes through cmfj with the text 42 as its code and the same version and
        // trailing arguments as the subclass name line.
        foreach (double weight in this.GetWeights())
        {
            writer.cmfj(stream, 42.ToString(), weight, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, (short)3, (byte)1);
        }

        writer.WriteValue(stream, this.GetRadius());
        writer.WriteValue(stream, this.GetScale());
        writer.WriteValue(stream, this.GetOffset());
        writer.WriteValue(stream, this.GetThickness7());
        writer.WriteValue(stream, this.GetIsClosed());
        writer.WriteValue(stream, this.GetIsClosedV());
        // Extended data from GetHeader is written last.
        writer.WriteExtendedData(stream, this.GetHeader());
    }
}
