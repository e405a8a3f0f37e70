/*
 * Creates a new IfcMassDensityMeasure2X3 type value each time GetIfcType is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class Ifc2X3MassDensityFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMassDensityMeasure2X3();
    }
}
