/// <summary>
/// Returns a new IFC2X3 schedule time control entity on each call.
/// </summary>
internal sealed class IfcScheduleTimeControlFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcScheduleTimeControl2X3();
    }
}
