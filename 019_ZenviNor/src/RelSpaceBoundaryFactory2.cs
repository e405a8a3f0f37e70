/// <summary>
/// Supplies a new IFC4X3 second-level space boundary relationship entity per call.
/// </summary>
internal sealed class RelSpaceBoundaryFactory2 : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcRelSpaceBoundary2ndLevel4X3();
    }
}
