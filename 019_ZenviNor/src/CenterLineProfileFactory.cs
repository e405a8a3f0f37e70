/*
 * Provider that creates a new IfcCenterLineProfileDef4X3 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable

internal sealed class CenterLineProfileFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcCenterLineProfileDef4X3();
}
