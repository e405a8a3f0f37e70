/*
 * Gives a new IfcAlarm4X3 entity on every GetEntity call, through IEntityProvider2.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class AlarmFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAlarm4X3();
}
