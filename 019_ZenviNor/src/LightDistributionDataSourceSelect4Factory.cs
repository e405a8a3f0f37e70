/// <summary>
/// Supplies a newly constructed IFC4 IfcLightDistributionDataSourceSelect4 type object on each
/// GetIfcType call.
/// </summary>
internal sealed class LightDistributionDataSourceSelect4Factory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcLightDistributionDataSourceSelect4();
    }
}
