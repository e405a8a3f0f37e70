/*
 * Hands out a new IfcCartesianPointList3D4X3 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable enable
internal sealed class CartesianPointListEntityFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcCartesianPointList3D4X3();
  }
}
