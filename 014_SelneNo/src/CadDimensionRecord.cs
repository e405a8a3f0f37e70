/*
 * Holds the attributes of one CAD entity record: two string entries, three short entries, a double
 * property and four three-coordinate points, each built for a fixed group code. The constructor
 * creates every attribute in a fixed order and registers it against this entity under one name
 * from the string table, through either CadAttributeFactory.aseg or CadPoint.SaveTo. Get and set
 * pairs expose each attribute, and AcceptPrimary hands the record to a CadEntityVisitor.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed partial class CadDimensionRecord : CadEntityWithHandles
{
    private CadPoint firstPoint;

    private CadPoint secondPoint;

    private CadPoint thirdPoint;

    private CadPoint extensionPoint;

    /// <summary>
    /// The attributes are created in this code order: 002, 070, the 010 point, the 011 point, the
    /// 012 point, 079, 146, 346, 071, then the 013 point. Each factory result is cast to the
    /// concrete type its field expects, so a factory result of another type for one of these codes
    /// ends the constructor with an invalid cast.
    /// </summary>
    public CadDimensionRecord()
    {
        // The same name is passed to every aseg and SaveTo call below, always together with this
        // entity.
        string name = StringTable.GetString(1522671886);
        bznh = (CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad002, this, name);
        bzni = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad070, this, name);
        // Each point is built from its X, Y and Z codes, such as 010, 020 and 030, and SaveTo is
        // called on it right away with the same name and entity as the factory calls.
        firstPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad030);
        firstPoint.SaveTo(name, this);
        secondPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad031);
        secondPoint.SaveTo(name, this);
        thirdPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad012, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad022, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad032);
        thirdPoint.SaveTo(name, this);
        bznm = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad079, this, name);
        bznn = (CadDoubleProperty)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad146, this, name);
        bzno = (CadStringEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad346, this, name);
        bznp = (CadShortEntry)CadAttributeFactory.aseg(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad071, this, name);
        extensionPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad013, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad023, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute.Cad033);
        extensionPoint.SaveTo(name, this);
    }

    public CadStringEntry GetHandle()
    {
        return bznh;
    }

    public void SetHandle(CadStringEntry value)
    {
        bznh = value;
    }

    public CadShortEntry GetStyle()
    {
        return bzni;
    }

    public void SetStyle(CadShortEntry value)
    {
        bzni = value;
    }

    public CadPoint GetFirstPoint()
    {
        return firstPoint;
    }

    /// <summary>
    /// The setters only swap the field reference. Unlike the constructor, they call neither aseg
    /// nor SaveTo on the new value.
    /// </summary>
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

    public CadPoint GetThirdPoint()
    {
        return thirdPoint;
    }

    public void SetThirdPoint(CadPoint value)
    {
        thirdPoint = value;
    }

    public CadShortEntry GetElevation()
    {
        return bznm;
    }

    public void SetElevation(CadShortEntry value)
    {
        bznm = value;
    }

    public CadDoubleProperty GetTransform()
    {
        return bznn;
    }

    public void SetTransform(CadDoubleProperty value)
    {
        bznn = value;
    }

    public CadStringEntry GetOwner()
    {
        return bzno;
    }

    public void SetOwner(CadStringEntry value)
    {
        bzno = value;
    }

    public CadShortEntry GetRotation()
    {
        return bznp;
    }

    public void SetRotation(CadShortEntry value)
    {
        bznp = value;
    }

    public CadPoint GetExtensionPoint()
    {
        return extensionPoint;
    }

    public void SetExtensionPoint(CadPoint value)
    {
        extensionPoint = value;
    }

    /// <summary>
    /// This is double dispatch: the visitor receives this record through its VisitEntity77 method,
    /// so the visitor-side handling for this type is kept there.
    /// </summary>
    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity77(this);
    }
}
