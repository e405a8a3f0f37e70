/*
 * Returns a new IfcFillStyleSelect4 each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4FillStyleSelectTypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcFillStyleSelect4();
	}
}
