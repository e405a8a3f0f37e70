/// <summary>
/// Returns a fresh IFC4 IfcSurfaceStyle4 entity instance on every call.
/// </summary>
internal sealed class SurfaceStyle4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurfaceStyle4();
    }
}
