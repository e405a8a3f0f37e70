/*
 * Creates a fresh IFC2X3 IfcTimeSeriesSchedule2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class IfcTimeSeriesSchedule2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcTimeSeriesSchedule2X3();
    }
}
