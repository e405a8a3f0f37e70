/*
 * Supplies a new IFC2X3 magnetic flux density measure on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class MagneticFluxDensityFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMagneticFluxDensityMeasure2X3();
    }
}
