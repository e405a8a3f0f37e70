/*
 * Returns a new IfcFrequencyMeasure4X3 instance on every GetIfcType call, through
 * IIfcTypeProvider.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class IfcFrequencyMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcFrequencyMeasure4X3();
    }
}
