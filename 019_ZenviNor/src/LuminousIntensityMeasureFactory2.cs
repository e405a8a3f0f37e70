/*
 * Supplies a new IfcLuminousIntensityMeasure2X3 instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class LuminousIntensityMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcLuminousIntensityMeasure2X3();
    }
}
