/*
 * Produces a new IfcLightDistributionDataSourceSelect4X3 on every GetIfcType call, so callers
 * never share an instance.
 */
using ZenviNor.FileFormats.Ifc.DataObjects;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class LightDistributionDataSourceSelect4X3TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcLightDistributionDataSourceSelect4X3();
    }
}
