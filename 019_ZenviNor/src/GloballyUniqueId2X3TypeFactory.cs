/*
 * Supplies a new IFC2X3 globally unique id type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class GloballyUniqueId2X3TypeFactory : IIfcTypeProvider
{
	public IIfcType GetIfcType()
	{
		return new IfcGloballyUniqueId2X3();
	}
}
