/*
 * Returns a new IfcPropertySetDefinitionSelect4 instance each time GetIfcType is called, never a
 * shared one.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4PropertySetDefinitionSelectFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcPropertySetDefinitionSelect4();
	}
}
