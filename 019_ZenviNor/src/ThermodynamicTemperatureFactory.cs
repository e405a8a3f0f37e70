/*
 * Creates a new IfcThermodynamicTemperatureMeasure2X3 and returns it as an IIfcType on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

internal sealed class ThermodynamicTemperatureFactory : IIfcTypeProvider
{
  public IIfcType GetIfcType() => (IIfcType) new IfcThermodynamicTemperatureMeasure2X3();
}
