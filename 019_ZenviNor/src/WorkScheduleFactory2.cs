using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Supplies a new IFC2X3 work schedule entity on each GetEntity call.
/// </summary>
internal sealed class WorkScheduleFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWorkSchedule2X3();
    }
}
