/// <summary>
/// Returns a new IFC4 spherical surface entity on each call.
/// </summary>
internal sealed class SphericalSurfaceFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSphericalSurface4();
    }
}
