/*
 * Supplies a new IfcSectionModulusMeasure2X3, typed as IIfcType, on each GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc;

internal sealed class SectionModulusMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return (IIfcType)(new IfcSectionModulusMeasure2X3());
    }
}
