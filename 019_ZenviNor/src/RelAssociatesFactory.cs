/// <summary>
/// Supplies a new, empty IFC2X3 associates relationship entity on each GetEntity call.
/// </summary>
internal sealed class RelAssociatesFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssociates2X3();
    }
}
