/*
 * Registers a CAD object under the BLOCKROTATIONGRIP object type and sends visitors to
 * VisitEntity93 for it.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class BlockRotationGrip : CadEntityRegistrar2
{
    public BlockRotationGrip()
    {
        this.SetObjectType(CadConsts.CadObjectTypeName.BLOCKROTATIONGRIP);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity93(this);
    }
}
