using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Creates new <see cref="IfcPlanarBox4"/> entities.
/// </summary>
internal sealed class PlanarBox4Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcPlanarBox4();
    }
}
