/*
 * Hands out a new IfcRelDefinesByObject4X3 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable enable
internal sealed class RelDefinesByObjectEntityFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcRelDefinesByObject4X3();
  }
}
