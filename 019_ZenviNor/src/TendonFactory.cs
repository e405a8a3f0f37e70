/// <summary>
/// Returns a new IFC4X3 tendon entity each time GetEntity runs.
/// </summary>
internal sealed class TendonFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTendon4X3();
    }
};
