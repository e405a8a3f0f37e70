/*
 * Defines the BLOCKMOVEACTION CAD object. It starts with an empty reference list, the getter
 * returns that list itself and the setter stores the caller's list. Visitors are dispatched to
 * VisitEntity24.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class BlockMoveActionEntity : ItemContainerBase
{
    private List<CadObjectBase> references;

    public BlockMoveActionEntity()
    {
        SetObjectType(CadObjectTypeName.BLOCKMOVEACTION);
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
        visitor.VisitEntity24(this);
    }
}
