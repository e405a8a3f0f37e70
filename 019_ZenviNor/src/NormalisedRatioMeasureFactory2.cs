/*
 * Returns a fresh IFC2X3 normalised ratio measure type on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class NormalisedRatioMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcNormalisedRatioMeasure2X3();
    }
}
