/*
 * Returns a new IfcProductRepresentationSelect4X3 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class ProductRepresentationSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcProductRepresentationSelect4X3();
	}
}
