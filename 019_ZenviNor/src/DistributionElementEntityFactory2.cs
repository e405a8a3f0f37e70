/*
 * Returns a new IfcDistributionElement2X3 entity on each IEntityProvider2.GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class DistributionElementEntityFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcDistributionElement2X3();
    }
}
