/// <summary>
/// Creates a new, empty IFC4X3 IfcTextStyleTextModel entity on each call.
/// </summary>
internal sealed class IfcTextStyleTextModelFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTextStyleTextModel4X3();
    }
}
