/*
 * Returns a new IFC4X3 box alignment type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4x3BoxAlignmentFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcBoxAlignment4X3();
	}
}
