/*
 * Returns a new IFC2X3 light distribution data source select on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class LightDistributionDataSourceSelect2X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcLightDistributionDataSourceSelect2X3();
}
