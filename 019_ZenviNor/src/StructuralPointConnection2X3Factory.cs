using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates new <see cref="IfcStructuralPointConnection2X3"/> entities.
/// </summary>
internal sealed class StructuralPointConnection2X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared between callers.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralPointConnection2X3();
    }
}
