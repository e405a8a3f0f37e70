using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc;

/// <summary>
/// Entity factory for ifc2x3 version for IfcPersonAndOrganization2X3.
/// </summary>
internal sealed class PersonAndOrganizationFactory : IEntityProvider2
{
    /// <exclude />
    public IIfcEntity GetEntity()
    {
        // Returns a new IFC2x3 person-and-organization entity on every call, never a shared
        // instance.
        return new IfcPersonAndOrganization2X3();
    }
}
