using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4x3 version for IfcRelNests4X3.
/// </summary>
internal sealed class RelNestsFactory : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4x3 nests relationship entity on every call, never a shared instance.
        return new IfcRelNests4X3();
    }
}
