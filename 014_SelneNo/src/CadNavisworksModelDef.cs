/*
 * Defines a CAD entity of type ACDBNAVISWORKSMODELDEF that holds an owner handle, two Boolean
 * flags and two points, each bound to a group code. The constructor creates every attribute with
 * its code, and the class exposes each one through a get and set pair. AcceptPrimary passes the
 * entity to the visitor's VisitEntity37 method, which is how visitors reach it.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[LabelAttribute]
internal sealed partial class CadNavisworksModelDef : CadEntity8
{
    public CadNavisworksModelDef()
    {
        // The object type is set before any attribute is created or attached to this entity.
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName
			.ACDBNAVISWORKSMODELDEF);
        // The owner handle comes from the attribute factory under code 001, using the same string
        // key that both points pass to SaveTo.
        ownerHandle = (CadStringEntry)CadAttributeFactory
			.CreateAttribute(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad001, this, StringTable.GetString(1522676683));
        // Both flags use code 290; versionFlag is created before the points and extraVersionFlag
        // after them.
        versionFlag = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad290);
        // The primary point takes its X, Y and Z from codes 010, 020 and 030.
        primaryPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad010, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad020, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad030);
        // Only the constructor calls SaveTo, so a point given later through SetPrimaryPoint or
        // SetSecondaryPoint is not registered this way.
        primaryPoint.SaveTo(StringTable.GetString(1522676683), this);
        // The secondary point uses codes 011, 021 and 031.
        secondaryPoint = new CadPoint(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad011, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad021, SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad031);
        secondaryPoint.SaveTo(StringTable.GetString(1522676683), this);
        extraVersionFlag = new CadBoolEntry(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadEntityAttribute
			.Cad290);
    }

    public CadStringEntry GetOwnerHandle()
    {
        return ownerHandle;
    }

    public void SetOwnerHandle(CadStringEntry value)
    {
        ownerHandle = value;
    }

    public CadBoolEntry GetVersionFlag()
    {
        return versionFlag;
    }

    public void SetVersionFlag(CadBoolEntry value)
    {
        versionFlag = value;
    }

    public CadBoolEntry GetExtraVersionFlag()
    {
        return extraVersionFlag;
    }

    public void SetExtraVersionFlag(CadBoolEntry value)
    {
        extraVersionFlag = value;
    }

    public CadPoint GetPrimaryPoint()
    {
        return primaryPoint;
    }

    public void SetPrimaryPoint(CadPoint value)
    {
        primaryPoint = value;
    }

    public CadPoint GetSecondaryPoint()
    {
        return secondaryPoint;
    }

    public void SetSecondaryPoint(CadPoint value)
    {
        secondaryPoint = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity37(this);
    }

    private CadPoint primaryPoint;

    private CadPoint secondaryPoint;
}
