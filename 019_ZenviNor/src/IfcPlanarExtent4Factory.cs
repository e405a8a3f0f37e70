/*
 * Returns a new IfcPlanarExtent4 as an IIfcEntity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcPlanarExtent4Factory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcPlanarExtent4();
}
