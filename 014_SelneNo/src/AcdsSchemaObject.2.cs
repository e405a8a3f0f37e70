/*
 * Names a CAD object with the ACDSSCHEMA type name and dispatches it to visitors through
 * VisitEntity07.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class AcdsSchemaObject : CadNamedObjectBase
{
    public AcdsSchemaObject()
        : base()
    {
        SetObjectTypeName(CadAcdsTypeName.ACDSSCHEMA);
    }

    internal override void AcceptPrimary(CadEntityVisitor actionMediator)
    {
        actionMediator.VisitEntity07(this);
    }
}
