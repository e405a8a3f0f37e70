/// <summary>
/// Creates a new, empty IFC4X3 IfcRelCoversSpaces entity on each call.
/// </summary>
internal sealed class IfcRelCoversSpacesFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelCoversSpaces4X3();
    }
}
