/*
 * Each GetIfcType call returns a new IfcInteger2X3 instance.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class IntegerTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcInteger2X3();
	}
}
