/*
 * Creates a new IFC4X3 sectional area integral measure type value on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class Ifc4X3SectionalAreaIntegralMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcSectionalAreaIntegralMeasure4X3();
    }
}
