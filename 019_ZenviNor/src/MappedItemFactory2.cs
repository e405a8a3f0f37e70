/*
 * Supplies a new IFC4X3 mapped item entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class MappedItemFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcMappedItem4X3();
    }
}
