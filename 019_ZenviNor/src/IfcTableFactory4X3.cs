/*
 * Each GetEntity call returns a new IFC4X3 IfcTable4X3 entity instance.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcTableFactory4X3 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcTable4X3();
    }
}
