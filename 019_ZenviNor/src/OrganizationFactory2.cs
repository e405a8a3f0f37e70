/*
 * Supplies a new IFC2X3 organization entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class OrganizationFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcOrganization2X3(); }
}
