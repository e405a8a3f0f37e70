/*
 * Supplies a new IfcThermalConductivityMeasure4 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class Ifc4ThermalConductivityMeasureFactory : IIfcTypeProvider {
   public IIfcType GetIfcType() {
      return new IfcThermalConductivityMeasure4();
   }
}
