/*
 * Supplies a new IfcGrid4X3 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable
internal sealed class GridFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcGrid4X3();
}
