/// <summary>
/// Creates an empty IFC4 outlet entity.
/// </summary>
internal sealed class OutletFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcOutlet4();
    }
}
