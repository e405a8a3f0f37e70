/*
 * Supplies a new IfcColumn2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
class ColumnEntityFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcColumn2X3();
    }
}
