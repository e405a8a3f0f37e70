/*
 * Supplies a new IfcPlanarExtent4X3 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable
internal sealed class PlanarExtentFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcPlanarExtent4X3();
}
