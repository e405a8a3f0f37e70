/// <summary>
/// Creates a new IFC4 alarm entity on every GetEntity call.
/// </summary>
internal sealed class AlarmFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcAlarm4();
    }
}
