/*
 * Produces a new IfcMirroredProfileDef4 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable

internal sealed class MirroredProfileFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcMirroredProfileDef4();
}
