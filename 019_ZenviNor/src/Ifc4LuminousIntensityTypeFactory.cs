/*
 * Each GetIfcType call returns a new IFC4 luminous intensity distribution measure.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class Ifc4LuminousIntensityTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() {
        return new IfcLuminousIntensityDistributionMeasure4();
    }
}
