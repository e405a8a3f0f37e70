/*
 * Supplies a new IFC4X3 product definition shape entity on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class EntityFactoryBase : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcProductDefinitionShape4X3();
    }
}
