/// <summary>
/// Creates a new, empty IFC4 IfcMaterial entity on each call.
/// </summary>
internal sealed class IfcMaterial4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMaterial4();
    }
}
