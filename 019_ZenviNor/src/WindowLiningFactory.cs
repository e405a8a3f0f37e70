/*
 * Returns a fresh IfcWindowLiningProperties4X3 entity each time it is called.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable

internal sealed class WindowLiningFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcWindowLiningProperties4X3();
  }
}
