/*
 * Supplies a new IfcOrderAction2X3 entity instance on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class OrderAction2X3Factory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcOrderAction2X3();
    }
}
