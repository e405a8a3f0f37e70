/*
 * Defines the BLOCKPOINTPARAMETER CAD object. It starts with an empty reference list, the getter
 * returns that list itself and the setter stores the caller's list. Visitors are dispatched to
 * VisitEntity88.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class BlockPointParameter : DualListBase
{
    private List<CadObjectBase> references;

    public BlockPointParameter()
    {
        SetObjectType(CadObjectTypeName.BLOCKPOINTPARAMETER);
        references = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetReferences()
    {
        return references;
    }

    public void SetReferences(List<CadObjectBase> references)
    {
        this.references = references;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity88(this);
    }
}
