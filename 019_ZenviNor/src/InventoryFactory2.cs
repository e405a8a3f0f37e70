/*
 * Creates a new, empty IfcInventory2X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
using ZenviNor.FileFormats.Ifc.Types.Primitive;

internal sealed class InventoryFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcInventory2X3();
    }
}
