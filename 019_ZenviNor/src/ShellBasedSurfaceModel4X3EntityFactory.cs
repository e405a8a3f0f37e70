/// <summary>
/// Supplies a new IfcShellBasedSurfaceModel4X3 entity each time GetEntity is called.
/// </summary>
internal sealed class ShellBasedSurfaceModel4X3EntityFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcShellBasedSurfaceModel4X3();
    }
}
