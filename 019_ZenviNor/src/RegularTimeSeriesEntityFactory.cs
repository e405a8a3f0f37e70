/*
 * Returns a new IfcRegularTimeSeries4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class RegularTimeSeriesEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcRegularTimeSeries4X3();
	}
}
