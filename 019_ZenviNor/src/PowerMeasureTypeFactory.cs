/*
 * Creates a new IfcPowerMeasure4 type object on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class PowerMeasureTypeFactory : IIfcTypeProvider
{
    public IIfcType GetIfcType() { return new IfcPowerMeasure4(); }
}
