/*
 * Returns a new IFC4 normalised ratio measure type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class NormalisedRatioMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcNormalisedRatioMeasure4();
    }
}
