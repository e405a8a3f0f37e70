/*
 * Creates a fresh IfcSite4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class SiteFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() {
        return new IfcSite4X3();
    }
}
