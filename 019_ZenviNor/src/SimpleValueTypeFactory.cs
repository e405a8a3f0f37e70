/*
 * Supplies a new IFC2X3 simple value type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class SimpleValueTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSimpleValue2X3();
	}
}
