/*
 * A CAD object created with the BLOCKLINEARPARAMETER type. It holds a replaceable list of
 * CadObjectBase entries and sends itself to a visitor through VisitEntity90.
 */
using System.Collections.Generic;

[Label]
internal sealed class BlockParameterObject : CadEntityBase2
{
    private List<CadObjectBase> blockParameterValSetList;

    public BlockParameterObject()
    {
        this.SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKLINEARPARAMETER);
        this.blockParameterValSetList = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetEntries()
    {
        return this.blockParameterValSetList;
    }

    /// <summary>
    /// The caller's list reference is stored without a copy, so later changes the caller makes to
    /// that list show through GetEntries.
    /// </summary>
    public void SetEntries(List<CadObjectBase> value)
    {
        this.blockParameterValSetList = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity90(this);
    }
}
