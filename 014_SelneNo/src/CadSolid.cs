/*
 * Models a DXF SOLID entity made of four corner points, a thickness and a normal vector, and
 * writes them back out as group-coded attributes. The constructor binds each point to its x, y and
 * z codes and ties it to this entity with SaveTo. It also creates the code 39 thickness property
 * through the attribute factory and sets the entity type. The point setters swap whole point
 * objects, while thickness is read and written through its property object. WriteEntityData reads
 * every value through the getters, so whatever is current at write time is what gets written.
 */
using SelneNo;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

/// <summary>
/// Each point is a CadPoint whose three attribute codes are fixed when it is created, and thickness
/// is the one value held in a property object instead of a point.
/// </summary>
[Label]
internal sealed class CadSolid : CadEntity5 {
    private CadPoint normalVector;
    private CadPoint firstCorner;
    private CadPoint thirdCorner;
    private CadPoint secondCorner;
    private CadPoint fourthCorner;
    private CadDoubleProperty thickness;
    /// <summary>
    /// All five points are created here, so no point getter returns null on a new instance. Each
    /// point gets its codes first and is then bound to this entity under the same table string.
    /// </summary>
    public CadSolid() {
        normalVector = new CadPoint(CadEntityAttribute.Cad210, CadEntityAttribute.Cad220, CadEntityAttribute.Cad230);
        normalVector.SaveTo(StringTable.GetString(1522674325), this);
        firstCorner = new CadPoint(CadEntityAttribute.Cad010, CadEntityAttribute.Cad020, CadEntityAttribute.Cad030);
        firstCorner.SaveTo(StringTable.GetString(1522674325), this);
        // Group code 11 holds the second corner and 12 the third.
        secondCorner = new CadPoint(CadEntityAttribute.Cad011, CadEntityAttribute.Cad021, CadEntityAttribute.Cad031);
        secondCorner.SaveTo(StringTable.GetString(1522674325), this);
        thirdCorner = new CadPoint(CadEntityAttribute.Cad012, CadEntityAttribute.Cad022, CadEntityAttribute.Cad032);
        thirdCorner.SaveTo(StringTable.GetString(1522674325), this);
        // Group codes 13/23/33 hold the fourth corner, which comes last in the file.
        fourthCorner = new CadPoint(CadEntityAttribute.Cad013, CadEntityAttribute.Cad023, CadEntityAttribute.Cad033);
        fourthCorner.SaveTo(StringTable.GetString(1522674325), this);
        // The factory result is cast to CadDoubleProperty, so any other property type returned for
        // code 39 would throw InvalidCastException here.
        thickness = (CadDoubleProperty)CadAttributeFactory.aseg(CadEntityAttribute.Cad039, (CadDocumentBase)this, StringTable.GetString(1522674325));
        SetEntityType(CadEntityTypeName.SOLID);
    }
    public CadPoint GetNormalVector() {
        return normalVector;
    }
    /// <summary>
    /// Replaces the point reference itself, and WriteEntityData then writes the new point through
    /// GetNormalVector.
    /// </summary>
    public void SetNormalVector(CadPoint value) {
        normalVector = value;
    }
    public CadPoint GetFirstCorner() {
        return firstCorner;
    }
    public void SetFirstCorner(CadPoint value) {
        firstCorner = value;
    }
    public CadPoint GetThirdCorner() {
        return thirdCorner;
    }
    public void SetThirdCorner(CadPoint value) {
        thirdCorner = value;
    }
    public CadPoint GetSecondCorner() {
        return secondCorner;
    }
    public void SetSecondCorner(CadPoint value) {
        secondCorner = value;
    }
    /// <summary>
    /// The value lives in the thickness property object. SetThickness writes into that same object
    /// instead of replacing it, unlike the point setters.
    /// </summary>
    public System.Double GetThickness5() {
        return thickness.GetValue52();
    }
    public void SetThickness(System.Double value) {
        thickness.SetValue(value);
    }
    public CadPoint GetFourthCorner() {
        return fourthCorner;
    }
    public void SetFourthCorner(CadPoint value) {
        fourthCorner = value;
    }
    /// <summary>
    /// Double dispatch: the visitor receives this solid through its VisitEntity68 overload.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor) {
        visitor.VisitEntity68(this);
    }
    /// <summary>
    /// The output order is fixed. First come the common entity data and the cmfj call, then the
    /// corners by codes 10 to 13 (x, y, z each), then thickness 39, then the normal 210/220/230,
    /// and last the extended data from the header.
    /// </summary>
    internal override void WriteEntityData(CadDxfWriter writer, StreamContainer stream) {
        WriteEntity(writer, stream, System.String.Empty, false);
        writer.cmfj(stream, StringTable.GetString(1522881431), StringTable.GetString(1522674325), CadAcadVersion.NONE, 3, 1);
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad010, GetFirstCorner().GetX(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad020, GetFirstCorner().GetY(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad030, GetFirstCorner().GetZ(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad011, GetSecondCorner().GetX(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad021, GetSecondCorner().GetY(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad031, GetSecondCorner().GetZ(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad012, GetThirdCorner().GetX(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad022, GetThirdCorner().GetY(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad032, GetThirdCorner().GetZ(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad013, GetFourthCorner().GetX(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad023, GetFourthCorner().GetY(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad033, GetFourthCorner().GetZ(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad039, GetThickness5(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad210, GetNormalVector().GetX(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad220, GetNormalVector().GetY(), StringTable.GetString(1522674325));
        writer.WriteAttribute(EntityTable, stream, CadEntityAttribute.Cad230, GetNormalVector().GetZ(), StringTable.GetString(1522674325));
        writer.WriteExtendedData(stream, GetHeader());
    }
}
