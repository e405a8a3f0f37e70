using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Factory of IEntity interface.
/// </summary>
internal sealed class StructuralResultGroupEntityFactory : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new IfcStructuralResultGroup2X3 instance; nothing is cached.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcStructuralResultGroup2X3();
    }
}
