/*
 * Returns a new IfcCsgSolid2X3 as an IIfcEntity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class IfcCsgSolid2X3Factory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcCsgSolid2X3();
}
