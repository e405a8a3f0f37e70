/// <summary>
/// Object record typed ACDSDATA at construction; AcceptPrimary dispatches it to the visitor's
/// VisitEntity06.
/// </summary>
[Label]
internal sealed class AcdsDataRecord : CadNamedObjectBase {
    public AcdsDataRecord() {
        SetObjectTypeName(SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts.CadAcdsTypeName.ACDSDATA);
    }

    internal override void AcceptPrimary(CadEntityVisitor visitor) {
        visitor.VisitEntity06(this);
    }
}
