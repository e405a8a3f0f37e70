/*
 * Creates a new IFC4 quantity time entity each time GetEntity is called.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class QuantityTimeFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcQuantityTime4();
    }
}
