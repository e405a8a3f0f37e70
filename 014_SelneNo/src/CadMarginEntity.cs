/*
 * Represents a MARGIN CAD entity; the constructor sets the object type and passes two attributes
 * through CadAttributeFactory.aseg with an empty string, discarding what it returns, and visitors
 * dispatch to VisitEntity113.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad;
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;

[Label]
internal sealed class CadMarginEntity : CadEntity8
{
	public CadMarginEntity()
	{
		this.SetObjectType(CadObjectTypeName.MARGIN);
		string empty = string.Empty;
		CadAttributeFactory.aseg(CadEntityAttribute.Cad094, this, empty);
		CadAttributeFactory.aseg(CadEntityAttribute.Cad095, this, empty);
	}
	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity113(this);
	}
}
