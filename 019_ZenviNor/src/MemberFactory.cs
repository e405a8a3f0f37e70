/// <summary>
/// Returns a new IFC2X3 member entity each time GetEntity is called.
/// </summary>
internal sealed class MemberFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcMember2X3();
    }
};
