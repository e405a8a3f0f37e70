/*
 * Supplies a new IfcValue4 each time a type is requested.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcValueTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcValue4();
	}
}
