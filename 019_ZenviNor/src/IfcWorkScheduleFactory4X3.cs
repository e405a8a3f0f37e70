/*
 * Supplies a new IFC4X3 IfcWorkSchedule4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcWorkScheduleFactory4X3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWorkSchedule4X3();
    }
}
