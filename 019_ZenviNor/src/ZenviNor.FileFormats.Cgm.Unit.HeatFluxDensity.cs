/*
 * Factory that returns a new IFC2x3 heat flux density measure value on each call, through
 * IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2x3HeatFluxDensityMeasureFactory : IIfcTypeProvider
{
    /// <summary>
    /// Object factory for IfcHeatFluxDensityMeasure
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcHeatFluxDensityMeasure2X3();
    }
}
