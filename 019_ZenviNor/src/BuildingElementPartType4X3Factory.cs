using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Creates new <see cref="IfcBuildingElementPartType4X3"/> entities.
/// </summary>
internal sealed class BuildingElementPartType4X3Factory : IEntityProvider2
{
    /// <summary>
    /// Returns a fresh entity on every call; nothing is cached or shared between callers.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcBuildingElementPartType4X3();
    }
}
