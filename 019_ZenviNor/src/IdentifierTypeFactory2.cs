/*
 * Returns a new IFC2X3 identifier type instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IdentifierTypeFactory2 : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcIdentifier2X3();
	}
}
