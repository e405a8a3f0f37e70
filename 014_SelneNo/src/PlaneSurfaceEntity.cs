/*
 * A CAD plane-surface entity carrying three short attributes, Cad070, Cad071 and Cad072, each with
 * a getter and setter. The constructor sets the entity type, creates the attributes through
 * CadAttributeFactory and registers them by name. Visiting dispatches to VisitEntity57. DXF output
 * writes the common entity part, then the body, then extended data from the header.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal partial class PlaneSurfaceEntity : CadSectionBase
{
    public PlaneSurfaceEntity()
    {
        SetEntityType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadEntityTypeName.PLANESURFACE);
        // The factory result is cast, so the factory must return a CadShortEntry for these codes
        // or construction throws InvalidCastException.
        znb = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad070);
        zmz = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad071);
        zna = (CadShortEntry)CadAttributeFactory.aseg(CadEntityAttribute.Cad072);
        AddEntity(StringTable.GetString(1522676550), znb);
        AddEntity(StringTable.GetString(1522673838), zmz);
        AddEntity(StringTable.GetString(1522673838), zna);
    }
    public CadShortEntry GetCad071Attribute()
    {
        return zmz;
    }
    public void SetCad071Attribute(CadShortEntry a)
    {
        zmz = a;
    }
    public CadShortEntry GetCad072Attribute()
    {
        return zna;
    }
    public void SetCad072Attribute(CadShortEntry a)
    {
        zna = a;
    }
    public CadShortEntry GetCad070Attribute()
    {
        return znb;
    }
    public void SetCad070Attribute(CadShortEntry a)
    {
        znb = a;
    }
    internal override void AcceptPrimary(CadEntityVisitor a)
    {
        a.VisitEntity57(this);
    }
    /// <summary>
    /// Values are written in a fixed order: a marker, Cad070, the nested entities, a second marker,
    /// then Cad071 and Cad072. Moving any write changes the output layout.
    /// </summary>
    internal void WriteEntityBody(CadDxfWriter a, SelneNo.StreamContainer b)
    {
        a.cmfj(b, StringTable.GetString(1522881431), StringTable.GetString(1522676550), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        a.WriteValue(b, GetCad070Attribute());
        ExportEntities(a, b);
        a.cmfj(b, StringTable.GetString(1522881431), StringTable.GetString(1522673838), SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcadVersion.NONE, 3, 1);
        a.WriteValue(b, GetCad071Attribute());
        a.WriteValue(b, GetCad072Attribute());
    }
    internal override void WriteEntityData(CadDxfWriter a, SelneNo.StreamContainer b)
    {
        WriteEntity(a, b, string.Empty, false);
        WriteEntityBody(a, b);
        a.WriteExtendedData(b, GetHeader());
    }
}
