/// <summary>
/// Supplies a new IfcSurfaceStyleRefraction4 entity each time GetEntity is called.
/// </summary>
internal sealed class SurfaceStyleRefraction4EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSurfaceStyleRefraction4();
    }
}
