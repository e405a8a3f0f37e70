/*
 * Supplies a new IfcSolidOrShell4 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
internal sealed class Ifc4SolidOrShellTypeFactory : IIfcTypeProvider {
   public IIfcType GetIfcType() {
      return new IfcSolidOrShell4();
   }
}
