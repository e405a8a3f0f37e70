/*
 * Supplies a new IFC2X3 distribution flow element entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class DistributionFlowElementFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        IIfcEntity entity = new IfcDistributionFlowElement2X3();
        return entity;
    }
}
