/*
 * Supplies a new IfcTableRow4 entity through IEntityProvider2, creating a separate instance on
 * every GetEntity call.
 */
using IfcTableRowClass = ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTableRow4;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4TableRowFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcTableRowClass();
    }
}
