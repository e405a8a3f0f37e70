/*
 * Returns a new IfcNumericMeasure4X3 type instance on each IIfcTypeProvider.GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class NumericMeasure4X3TypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcNumericMeasure4X3();
    }
}
