/*
 * Returns a new IfcValue2X3 each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2X3ValueTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcValue2X3();
	}
}
