/*
 * Provides a new IfcDistributionElementType4 entity each time an entity is requested.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.SchemaManagement;
internal sealed class IfcDistributionFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDistributionElementType4();
    }
}
