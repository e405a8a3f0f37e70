/*
 * Returns a new IFC4 IfcURIReference4 type on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class IfcUriReferenceFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcURIReference4();
	}
}
