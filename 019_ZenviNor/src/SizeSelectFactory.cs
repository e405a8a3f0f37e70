/*
 * Returns a new IfcSizeSelect4X3 value from every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class SizeSelectFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcSizeSelect4X3();
	}
}
