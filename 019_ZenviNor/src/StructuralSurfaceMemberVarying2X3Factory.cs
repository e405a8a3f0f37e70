using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Creates new <see cref="IfcStructuralSurfaceMemberVarying2X3"/> entities.
/// </summary>
internal sealed class StructuralSurfaceMemberVarying2X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared between callers.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralSurfaceMemberVarying2X3();
    }
}
