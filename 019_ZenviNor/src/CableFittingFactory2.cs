/// <summary>
/// Returns a new IFC 4x3 cable fitting entity on every call.
/// </summary>
internal sealed class CableFittingFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcCableFitting4X3();
    }
}
