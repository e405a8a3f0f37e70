/*
 * Named CAD object that sets its object type name on creation and sends visitors to VisitEntity08.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;

[Label]
internal sealed class AcdsTypeRecord : CadNamedObjectBase
{
	public AcdsTypeRecord()
	{
		SetObjectTypeName(CadConsts.CadAcdsTypeName.ACDSRECORD);
	}

	internal override void AcceptPrimary(CadEntityVisitor a)
	{
		a.VisitEntity08(this);
	}
}
