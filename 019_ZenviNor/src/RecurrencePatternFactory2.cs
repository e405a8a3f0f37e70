/*
 * Provides a new IfcRecurrencePattern4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class RecurrencePatternFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRecurrencePattern4X3();
    }
}
