/*
 * Provides a new IfcCostItem4 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class CostItemFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCostItem4();
    }
}
