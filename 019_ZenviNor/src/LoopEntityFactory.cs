using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

/// <summary>
/// Factory of IEntity interface.
/// </summary>
internal sealed class LoopEntityFactory : IEntityProvider2
{
    /// <summary>
    /// Each call returns a new IfcLoop2X3 instance; nothing is cached.
    /// </summary>
    public IIfcEntity GetEntity()
    {
        return new IfcLoop2X3();
    }
}
