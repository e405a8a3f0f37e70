/// <summary>
/// An angular three-point dimension entity. It keeps five CadPoint fields tied to attribute code
/// triples, registers them with the entity in its constructor, and carries them across in CopyFrom.
/// </summary>
[LabelAttribute]
internal sealed class ZendadorProvider : CadDimensionEntity3
{
    private CadPoint textMidPoint;

    private CadPoint definitionPoint2;

    private CadPoint definitionPoint;

    private CadPoint firstPoint;

    private CadPoint secondPoint;

    public ZendadorProvider()
    {
        // Each point is bound to three attribute codes, for example Cad015, Cad025 and Cad035,
        // which are used for its coordinates.
        definitionPoint2 = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad015, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad025, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad035);
        firstPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033);
        // Reuses the point returned by the base class instead of creating a new one, so this field
        // and the base accessor refer to the same point.
        definitionPoint = GetDefinitionPoint();
        secondPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad034);
        textMidPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad016, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad026, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad036);
        // All five points are registered under the same string with this entity. SaveTo is called
        // only here, and the setters do not call it again.
        definitionPoint2.SaveTo(StringTable.GetString(1522677183), this);
        firstPoint.SaveTo(StringTable.GetString(1522677183), this);
        definitionPoint.SaveTo(StringTable.GetString(1522677183), this);
        secondPoint.SaveTo(StringTable.GetString(1522677183), this);
        textMidPoint.SaveTo(StringTable.GetString(1522677183), this);
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION);
        // Marks the dimension as Angular3Point, which matches the kind that GetEntityKind reports.
        SetExtensionData(CadEntityMode.Angular3Point);
    }

    public CadPoint GetFirstPoint()
    {
        return firstPoint;
    }

    public void SetFirstPoint(CadPoint value)
    {
        firstPoint = value;
    }

    public CadPoint GetSecondPoint()
    {
        return secondPoint;
    }

    public void SetSecondPoint(CadPoint value)
    {
        secondPoint = value;
    }

    public CadPoint GetDefinitionPoint2()
    {
        return definitionPoint2;
    }

    public void SetDefinitionPoint2(CadPoint value)
    {
        definitionPoint2 = value;
    }

    public CadPoint GetTextMidPoint()
    {
        return textMidPoint;
    }

    public override EntityKind GetEntityKind()
    {
        return EntityKind.Angular3PointDimension;
    }

    /// <summary>
    /// The base state is copied first. The five point fields are taken over only when the source is
    /// also this type, and otherwise the constructor's points stay.
    /// </summary>
    internal override void CopyFrom(CadDocumentBase source)
    {
        base.CopyFrom(source);
        if (source is ZendadorProvider other)
        {
            definitionPoint2 = other.definitionPoint2;
            firstPoint = other.firstPoint;
            definitionPoint = other.definitionPoint;
            secondPoint = other.secondPoint;
            textMidPoint = other.textMidPoint;
        }
    }
}
