/*
 * Creates a new IFC4X3 member entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4x3MemberFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcMember4X3();
    }
}
