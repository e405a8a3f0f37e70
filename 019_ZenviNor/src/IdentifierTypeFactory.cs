/*
 * Returns a new IFC4X3 identifier type instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IdentifierTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcIdentifier4X3();
	}
}
