/*
 * Provides a new IfcSystem4X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class SystemEntityFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcSystem4X3();
    }
}
