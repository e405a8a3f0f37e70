/// <summary>
/// Returns a new, empty IfcFillAreaStyle4 entity per call.
/// </summary>
internal sealed class FillAreaStyle4Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcFillAreaStyle4();
    }
}
