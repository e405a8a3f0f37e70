/*
 * Creates a new IFC4X3 actor role entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class ActorRoleFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcActorRole4X3();
    }
}
