/*
 * Supplies a new IfcShell2X3 type value on every GetIfcType call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
internal sealed class Ifc2x3ShellTypeFactory : IIfcTypeProvider {
   public IIfcType GetIfcType() {
      return new IfcShell2X3();
   }
}
