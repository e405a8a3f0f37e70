/*
 * Creates a new IfcSite2X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class SiteFactory : IEntityProvider2
{
    public IIfcEntity GetEntity() { return new IfcSite2X3(); }
}
