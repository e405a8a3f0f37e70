/*
 * Supplies a new IfcAreaDensityMeasure4 instance on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class AreaDensityMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcAreaDensityMeasure4();
    }
}
