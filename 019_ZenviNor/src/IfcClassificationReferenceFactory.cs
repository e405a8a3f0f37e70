/// <summary>
/// Creates a new, empty IFC4X3 IfcClassificationReference entity on each call.
/// </summary>
internal sealed class IfcClassificationReferenceFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcClassificationReference4X3();
    }
}
