/*
 * Gives a new IFC4 temperature rate-of-change measure type on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Types;

internal sealed class TemperatureRateTypeFactory : IIfcTypeProvider {
    public ZenviNor.FileFormats.Ifc.IIfcType GetIfcType() => new ZenviNor.FileFormats.Ifc.IFC4.Types.IfcTemperatureRateOfChangeMeasure4();
}
