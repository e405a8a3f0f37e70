/*
 * Returns a newly constructed IfcTimePeriod4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TimePeriodEntityFactory2 : IEntityProvider2
{
	public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
	{
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTimePeriod4();
	}
}
