/*
 * A CAD object typed as a block base point parameter, whose visitor dispatch goes to
 * VisitEntity84.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class CadBlockBasePoint : DualListBase {
    public CadBlockBasePoint() {
        this.SetObjectType(CadObjectTypeName.BLOCKBASEPOINTPARAMETER);
    }

    internal override void AcceptPrimary(CadEntityVisitor a) {
        a.VisitEntity84(this);
    }
}
