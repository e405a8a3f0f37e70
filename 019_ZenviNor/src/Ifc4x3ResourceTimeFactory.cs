/*
 * Supplies a new IfcResourceTime4X3 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
internal sealed class Ifc4x3ResourceTimeFactory : IEntityProvider2 {
   public IIfcEntity GetEntity() {
      return new IfcResourceTime4X3();
   }
}
