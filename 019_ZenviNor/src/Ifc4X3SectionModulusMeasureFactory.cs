using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates IfcSectionModulusMeasure types in schema IFC4X3.
/// </summary>
internal sealed class Ifc4X3SectionModulusMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        // A fresh IFC4X3 measure type is returned on every call.
        return new IfcSectionModulusMeasure4X3();
    }
}
