/*
 * Supplies a new IFC4 magnetic flux measure type on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class MagneticFluxMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMagneticFluxMeasure4();
    }
}
