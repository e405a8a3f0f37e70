/*
 * Supplies a new IfcResourceTime4 entity through IEntityProvider2, creating a separate instance on
 * every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using IfcResourceTime4 = ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcResourceTime4;
using ZenviNor.FileFormats.Ifc;
internal sealed class Ifc4ResourceTimeFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcResourceTime4();
    }
}
