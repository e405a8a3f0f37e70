using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

/// <summary>
/// Supplies a new IFC4 section modulus measure type object on each GetIfcType call.
/// </summary>
internal sealed class SectionModulusMeasureFactory2 : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSectionModulusMeasure4();
    }
}
