/// <summary>
/// Returns a new IFC4X3 rel-assigns-to-product entity on each call.
/// </summary>
internal sealed class RelAssignsToProductFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelAssignsToProduct4X3();
    }
};
