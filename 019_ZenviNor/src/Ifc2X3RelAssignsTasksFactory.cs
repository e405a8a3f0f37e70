/*
 * Supplies a new IfcRelAssignsTasks2X3 entity through IEntityProvider2, creating a separate
 * instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using IfcRelAssignsTasks2X3 = ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcRelAssignsTasks2X3;
internal sealed class Ifc2X3RelAssignsTasksFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcRelAssignsTasks2X3();
    }
}
