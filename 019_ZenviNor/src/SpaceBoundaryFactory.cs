/*
 * Produces a new IfcRelSpaceBoundary4X3 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable

internal sealed class SpaceBoundaryFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcRelSpaceBoundary4X3();
}
