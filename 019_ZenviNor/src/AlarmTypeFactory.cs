/*
 * Supplies a newly constructed IfcAlarmType4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class AlarmTypeFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcAlarmType4();
    }
}
