using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4 version for IfcProjectOrder4.
/// </summary>
internal sealed class ProjectOrderFactory : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 project order entity on every call, never a shared instance.
        return new IfcProjectOrder4();
    }
}
