/*
 * Produces a new IfcTimeSeriesValue4X3 instance each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class TimeSeriesValueEntityFactory : IEntityProvider2
{
	public IIfcEntity GetEntity()
	{
		return new IfcTimeSeriesValue4X3();
	}
}
