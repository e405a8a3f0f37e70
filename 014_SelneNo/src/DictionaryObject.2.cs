/*
 * Sets its object type to DICTIONARY on construction and sends visitors to VisitEntity47.
 */
using SelneNo.FileFormats.Dxf.Cad.FileFormats.Cad.CadConsts;
[Label]
internal sealed class DictionaryObject : NamedEntityBase
{
	public DictionaryObject()
	{
		SetObjectType(CadObjectTypeName.DICTIONARY);
	}

	internal override void AcceptPrimary(CadEntityVisitor visitor)
	{
		visitor.VisitEntity47(this);
	}
}
