/*
 * CAD entity typed as BLOCKALIGNMENTPARAMETER that carries a list of child objects, handed out and
 * replaced by reference, and sends visitors to VisitEntity85.
 */
using System.Collections.Generic;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class CadBlockAlignmentObject : CadEntityBase2
{
    private List<CadObjectBase> children;

    public CadBlockAlignmentObject()
    {
        this.SetObjectType(CadConsts.CadObjectTypeName.BLOCKALIGNMENTPARAMETER);
        this.children = new List<CadObjectBase>();
    }

    public List<CadObjectBase> GetChildren2()
    {
        return this.children;
    }

    /// <summary>
    /// Replaces the list reference, so lists obtained earlier from GetChildren2 no longer belong to
    /// this object.
    /// </summary>
    public void SetChildren2(List<CadObjectBase> a)
    {
        this.children = a;
    }

    internal override void AcceptPrimary(CadEntityVisitor c)
    {
        c.VisitEntity85(this);
    }
}
