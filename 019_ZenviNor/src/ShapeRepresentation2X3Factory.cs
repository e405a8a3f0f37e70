/// <summary>
/// Returns a new, empty IfcShapeRepresentation2X3 entity per call.
/// </summary>
internal sealed class ShapeRepresentation2X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcShapeRepresentation2X3();
    }
}
