/// <summary>
/// Creates a new, empty IFC4X3 IfcTendonType entity on each call.
/// </summary>
internal sealed class IfcTendonTypeFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTendonType4X3();
    }
}
