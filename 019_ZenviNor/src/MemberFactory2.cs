using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc4 version for IfcMember4.
/// </summary>
internal sealed class MemberFactory2 : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC4 member entity on every call, never a shared instance.
        return new IfcMember4();
    }
}
