/*
 * Creates a new, empty IfcCostValue4X3 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
using ZenviNor.FileFormats.Ifc.Types.Primitive;

internal sealed class CostValueFactory3 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcCostValue4X3();
    }
}
