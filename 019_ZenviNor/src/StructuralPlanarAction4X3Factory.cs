/// <summary>
/// Returns a new, empty IfcStructuralPlanarAction4X3 entity per call.
/// </summary>
internal sealed class StructuralPlanarAction4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcStructuralPlanarAction4X3();
    }
}
