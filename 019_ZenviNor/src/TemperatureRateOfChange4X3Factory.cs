using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

/// <summary>
/// Creates new <see cref="IfcTemperatureRateOfChangeMeasure4X3"/> values.
/// </summary>
internal sealed class TemperatureRateOfChange4X3Factory : IIfcTypeProvider
{
    /// <summary>
    /// Returns a fresh value on every call; nothing is cached or shared between callers.
    /// </summary>
    public IIfcType GetIfcType()
    {
        return new IfcTemperatureRateOfChangeMeasure4X3();
    }
}
