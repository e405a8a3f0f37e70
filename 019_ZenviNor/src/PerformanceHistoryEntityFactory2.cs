/*
 * Returns a new IfcPerformanceHistory4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class PerformanceHistoryEntityFactory2 : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcPerformanceHistory4();
	}
}
