/*
 * Creates a fresh IFC4X3 mass measure type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class MassMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMassMeasure4X3();
    }
}
