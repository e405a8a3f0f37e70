using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates IfcValveType2X3 entities.
/// </summary>
internal sealed class IfcValveType2X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on every call.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcValveType2X3();
    }
}
