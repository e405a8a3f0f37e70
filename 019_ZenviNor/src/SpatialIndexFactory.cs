/*
 * Supplies a new CadSpatialIndex as a CAD base object on every call.
 */
using ZenviNor.FileFormats.Cad.CadObjects;
internal sealed class SpatialIndexFactory : IBaseObjectProvider {
   public CadBaseObject GetBaseObject() {
      return new CadSpatialIndex();
   }
}
