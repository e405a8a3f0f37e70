/*
 * Creates a new, empty IFC4 recurrence pattern entity on each GetEntity call, so callers never
 * share an instance.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRecurrencePattern4" /> factory.
/// </summary>
internal sealed class RecurrencePatternFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRecurrencePattern4();
    }
}
