using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// The <see cref="T:ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStair4" /> factory.
/// </summary>
internal sealed class StairFactory : IEntityProvider2
{
    /// <summary>
    /// Returns a new entity on every call.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStair4();
    }
}
