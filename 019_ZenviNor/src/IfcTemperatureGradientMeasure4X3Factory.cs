/*
 * Returns a new IfcTemperatureGradientMeasure4X3 type value on every call to GetIfcType.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcTemperatureGradientMeasure4X3Factory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcTemperatureGradientMeasure4X3();
    }
}
