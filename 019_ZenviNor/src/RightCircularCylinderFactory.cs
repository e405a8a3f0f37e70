/*
 * Creates a new IfcRightCircularCylinder4 and returns it as an IIfcEntity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class RightCircularCylinderFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcRightCircularCylinder4();
}
