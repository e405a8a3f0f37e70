/// <summary>
/// Returns a new IFC2X3 surface style refraction entity on each call.
/// </summary>
internal sealed class SurfaceStyleRefractionFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcSurfaceStyleRefraction2X3();
    }
};
