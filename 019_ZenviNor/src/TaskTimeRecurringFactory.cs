/*
 * Creates a new IfcTaskTimeRecurring4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TaskTimeRecurringFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcTaskTimeRecurring4(); }
}
