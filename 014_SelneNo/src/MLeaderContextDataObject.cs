/*
 * A CAD object created with the ACDB_MLEADEROBJECTCONTEXTDATA_CLASS type. It keeps a replaceable
 * list of CadObjectBase entries and sends itself to visitors through VisitEntity89.
 */
using System.Collections.Generic;

[Label]
internal sealed class MLeaderContextDataObject : CadFlagCodeHandler
{
    private List<CadObjectBase> multileaders;

    public MLeaderContextDataObject()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.ACDB_MLEADEROBJECTCONTEXTDATA_CLASS);
        multileaders = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetEntries()
    {
        return multileaders;
    }

    /// <summary>
    /// Stores the given list reference itself, so later changes the caller makes to it show through
    /// GetEntries.
    /// </summary>
    public void SetEntries(List<CadObjectBase> value)
    {
        multileaders = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity89(this);
    }
}
