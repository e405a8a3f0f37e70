/// <summary>
/// Entity provider returning a new IFC4X3 IfcSurfaceStyleLighting4X3 on every call.
/// </summary>
internal sealed class SurfaceStyleLightingFactory3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSurfaceStyleLighting4X3();
    }
}
