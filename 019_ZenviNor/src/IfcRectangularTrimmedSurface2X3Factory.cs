/*
 * Returns a new IfcRectangularTrimmedSurface2X3 entity, typed as IIfcEntity, on every GetEntity
 * call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcRectangularTrimmedSurface2X3Factory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcRectangularTrimmedSurface2X3();
}
