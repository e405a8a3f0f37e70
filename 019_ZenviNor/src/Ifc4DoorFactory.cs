/*
 * Creates a new IFC4 door entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4DoorFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDoor4();
    }
}
