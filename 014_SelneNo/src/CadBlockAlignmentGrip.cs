/// <summary>
/// CAD entity registered under the BLOCKALIGNMENTGRIP object type. It holds a replaceable list of
/// grip objects, which the constructor starts empty, and visitor dispatch routes it to
/// VisitEntity87.
/// </summary>
[Label]
internal sealed class CadBlockAlignmentGrip : CadEntityRegistrar2
{
    private System.Collections.Generic.List<CadObjectBase> grips;

    public CadBlockAlignmentGrip()
    {
        SetObjectType(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadObjectTypeName.BLOCKALIGNMENTGRIP);
        grips = new System.Collections.Generic.List<CadObjectBase>();
    }

    public System.Collections.Generic.List<CadObjectBase> GetGrips()
    {
        return grips;
    }

    public void SetGrips(System.Collections.Generic.List<CadObjectBase> value)
    {
        grips = value;
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor)
    {
        visitor.VisitEntity87(this);
    }
}
