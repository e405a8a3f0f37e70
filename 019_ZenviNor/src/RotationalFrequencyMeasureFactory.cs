/*
 * Returns a new IFC4X3 rotational frequency measure type instance on every GetIfcType call.
 */
#nullable disable
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

internal sealed class RotationalFrequencyMeasureFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() => new IfcRotationalFrequencyMeasure4X3();
}
