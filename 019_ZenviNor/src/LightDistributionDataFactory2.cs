/*
 * Builds a new IfcLightDistributionData4X3 entity on every GetEntity call for its callers.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;


internal sealed class LightDistributionDataFactory2 : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new IfcLightDistributionData4X3();
    }
}
