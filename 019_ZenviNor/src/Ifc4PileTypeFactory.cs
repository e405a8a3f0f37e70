/*
 * Creates a new IFC4 pile type entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class Ifc4PileTypeFactory : IEntityProvider2 {
    public IIfcEntity GetEntity() {
        return new IfcPileType4();
    }
}
