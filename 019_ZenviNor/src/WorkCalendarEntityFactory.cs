/*
 * Supplies a new IFC4 work calendar entity each time this provider is asked.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class WorkCalendarEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcWorkCalendar4();
    }
}
