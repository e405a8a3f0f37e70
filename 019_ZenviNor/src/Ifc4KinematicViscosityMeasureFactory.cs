/*
 * Supplies a new IfcKinematicViscosityMeasure4 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class Ifc4KinematicViscosityMeasureFactory : IIfcTypeProvider {
   public IIfcType GetIfcType() {
      return new IfcKinematicViscosityMeasure4();
   }
}
