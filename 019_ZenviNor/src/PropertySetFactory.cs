/*
 * Supplies a new IFC4X3 property set entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class PropertySetFactory : IEntityProvider2
{
  /// <summary>Instantiates IfcPropertySet4X3</summary>
  public IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcPropertySet4X3();
  }
}
