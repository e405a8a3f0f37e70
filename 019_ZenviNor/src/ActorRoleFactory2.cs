/// <summary>
/// Supplies a new, empty IFC4 actor role entity on each GetEntity call.
/// </summary>
internal sealed class ActorRoleFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcActorRole4();
    }
}
