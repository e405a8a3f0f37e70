/*
 * Returns a new IfcBoundingBox4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable

internal sealed class BoundingBoxFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcBoundingBox4();
}
