/// <summary>
/// DIMENSION entity in angular mode that carries four 3D points. The constructor builds each point
/// from its Cad013/023/033 through Cad016/026/036 attribute triple, calls SaveTo on it, then sets
/// the entity type and mode. CopyFrom takes the points from another instance of this type.
/// WriteEntityData emits the shared entity data, a subclass marker, the twelve coordinates and
/// finally the extended data.
/// </summary>
[Label]
internal sealed class DimensionEntity4 : CadDimensionEntity3 {
    /// <summary>
    /// Each field is set in the constructor and can be replaced through its setter or by CopyFrom;
    /// WriteEntityData reads X, Y and Z from all four.
    /// </summary>
    private CadPoint fourthPoint;
    private CadPoint firstPoint;
    private CadPoint secondPoint;
    private CadPoint thirdPoint;

    public DimensionEntity4() {
        // Each point is tied to three attribute codes, one per axis. WriteEntityData uses the same
        // triples, so changing a code here means changing it there too.
        SetFirstPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033));
        SetSecondPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad034));
        SetThirdPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad015, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad025, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad035));
        SetFourthPoint(new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad016, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad026, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad036));
        // SaveTo gets the same string argument for all four points, with this entity as the second
        // argument. Only the points built here receive this call.
        GetFirstPoint().SaveTo(StringTable.GetString(1522677076), this);
        GetSecondPoint().SaveTo(StringTable.GetString(1522677076), this);
        GetThirdPoint().SaveTo(StringTable.GetString(1522677076), this);
        GetFourthPoint().SaveTo(StringTable.GetString(1522677076), this);
        // Marks the entity as DIMENSION and selects CadEntityMode.Angular in its extension data.
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.DIMENSION);
        SetExtensionData(CadEntityMode.Angular);
    }

    public CadPoint GetFourthPoint() {
        return fourthPoint;
    }

    public void SetFourthPoint(CadPoint value) {
        fourthPoint = value;
    }

    public CadPoint GetFirstPoint() {
        return firstPoint;
    }

    public void SetFirstPoint(CadPoint value) {
        firstPoint = value;
    }

    public CadPoint GetSecondPoint() {
        return secondPoint;
    }

    public void SetSecondPoint(CadPoint value) {
        secondPoint = value;
    }

    public CadPoint GetThirdPoint() {
        return thirdPoint;
    }

    public void SetThirdPoint(CadPoint value) {
        thirdPoint = value;
    }

    /// <summary>
    /// Base state is copied in every case; the points are copied only when source is a
    /// DimensionEntity4.
    /// </summary>
    internal override void CopyFrom(CadDocumentBase source) {
        base.CopyFrom(source);
        // The as cast yields null for any other source type, which leaves this entity's points
        // unchanged.
        DimensionEntity4 other = (object)source as DimensionEntity4;
        if (other != null) {
            // Direct field writes and setters have the same effect here. SaveTo is not called
            // again for the incoming points.
            firstPoint = other.firstPoint;
            secondPoint = other.secondPoint;
            SetThirdPoint(other.GetThirdPoint());
            SetFourthPoint(other.GetFourthPoint());
        }
    }

    /// <summary>
    /// Write order is the shared entity data, then the subclass marker, then X, Y and Z of the
    /// first through fourth point, then extended data taken from the header.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, SelneNo.StreamContainer stream) {
        WriteEntityData4(writer, stream);
        writer.WriteSubclassMarker(stream, StringTable.GetString(1522881431), StringTable.GetString(1522677076), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        // Every coordinate is written with the same string as its last argument, the one passed to
        // SaveTo in the constructor.
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, GetFirstPoint().GetX(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, GetFirstPoint().GetY(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033, GetFirstPoint().GetZ(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad014, GetSecondPoint().GetX(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad024, GetSecondPoint().GetY(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad034, GetSecondPoint().GetZ(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad015, GetThirdPoint().GetX(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad025, GetThirdPoint().GetY(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad035, GetThirdPoint().GetZ(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad016, GetFourthPoint().GetX(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad026, GetFourthPoint().GetY(), StringTable.GetString(1522677076));
        writer.WriteAttribute(EntityTable, stream, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad036, GetFourthPoint().GetZ(), StringTable.GetString(1522677076));
        // Extended data comes last, after all twelve coordinates.
        writer.WriteExtendedData(stream, GetHeader());
    }
}
