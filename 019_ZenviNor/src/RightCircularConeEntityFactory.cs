using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

/// <summary>
/// Factory of IEntity interface.
/// </summary>
internal sealed class RightCircularConeEntityFactory : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new IfcRightCircularCone4X3 instance; nothing is cached.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcRightCircularCone4X3();
    }
}
