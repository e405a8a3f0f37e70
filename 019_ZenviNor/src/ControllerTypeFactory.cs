/// <summary>
/// Gives the IFC 4 controller type entity.
/// </summary>
internal sealed class ControllerTypeFactory : IEntityProvider2
{
    // Creating a new ifc 4 implementation

    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcControllerType4();
    }
}
