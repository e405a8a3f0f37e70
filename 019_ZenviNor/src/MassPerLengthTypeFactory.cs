/*
 * Supplies a new IFC4X3 mass-per-length measure type on each request.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class MassPerLengthTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType()
    {
        return new IfcMassPerLengthMeasure4X3();
    }
}
