/// <summary>
/// Registers a CAD entity with object type BLOCKXYGRIP and sends visitors to their VisitEntity95
/// handler.
/// </summary>
[LabelAttribute]
internal sealed class ArrowElement : CadEntityRegistrar2
{

    public ArrowElement()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKXYGRIP);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity95(this);
    }

}
