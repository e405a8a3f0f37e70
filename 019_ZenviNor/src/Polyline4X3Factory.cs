using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates new <see cref="IfcPolyline4X3"/> entities.
/// </summary>
internal sealed class Polyline4X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcPolyline4X3();
    }
}
