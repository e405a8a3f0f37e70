/// <summary>
/// Supplies a new, empty IFC4 door type entity on each GetEntity call.
/// </summary>
internal sealed class DoorTypeFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcDoorType4();
    }
}
