/*
 * Returns a new IfcCostSchedule4X3 entity object from each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class IfcCostScheduleFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCostSchedule4X3();
    }
}
