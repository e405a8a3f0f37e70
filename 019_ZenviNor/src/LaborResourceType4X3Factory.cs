/// <summary>
/// Returns a new, empty IfcLaborResourceType4X3 entity per call.
/// </summary>
internal sealed class LaborResourceType4X3Factory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcLaborResourceType4X3();
    }
}
