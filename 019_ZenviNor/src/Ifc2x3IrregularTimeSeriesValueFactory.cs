/*
 * Supplies a new IfcIrregularTimeSeriesValue2X3 entity on every GetEntity call, never a shared
 * one.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;
internal sealed class Ifc2x3IrregularTimeSeriesValueFactory : IEntityProvider2 {
   public IIfcEntity GetEntity() {
      return new IfcIrregularTimeSeriesValue2X3();
   }
}
