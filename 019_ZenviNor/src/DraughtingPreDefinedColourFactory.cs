using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class DraughtingPreDefinedColourFactory : IEntityProvider2
{
  /// <summary>
  /// Creates an empty IFC4 entity instance.
  /// </summary>
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcDraughtingPreDefinedColour4();
}
