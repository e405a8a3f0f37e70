/*
 * Returns a new IFC4 tendon entity instance on every GetEntity call.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class TendonFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity() => new IfcTendon4();
}
