/*
 * Supplies a new IFC4X3 opening element entity on each call to GetEntity.
 */
using ZenviNor.FileFormats.Ifc;

internal sealed class OpeningElementFactory : IEntityProvider2
{
  /// <summary>Instantiates IfcOpeningElement4X3</summary>
  public IIfcEntity GetEntity()
  {
    return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcOpeningElement4X3();
  }
}
