/*
 * Produces a new IfcFrequencyMeasure4 on every GetIfcType call; nothing is cached.
 */
using ZenviNor.FileFormats.Ifc.DataObjects;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class FrequencyMeasure4TypeFactory : IIfcTypeProvider
{
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType()
    {
        return new IfcFrequencyMeasure4();
    }
}
