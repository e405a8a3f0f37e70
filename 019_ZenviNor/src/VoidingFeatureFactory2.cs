/*
 * Supplies a new IFC4 voiding feature entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class VoidingFeatureFactory2 : IEntityProvider2
{
  /// <summary>Instantiates IfcVoidingFeature4</summary>
  public IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcVoidingFeature4();
  }
}
