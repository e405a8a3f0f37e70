/*
 * Creates a fresh IfcTimeSeriesValue4 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TimeSeriesFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcTimeSeriesValue4();
    }
}
