/*
 * Creates a new IfcQuantityArea4X3 and returns it as an IIfcEntity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class QuantityAreaFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcQuantityArea4X3();
}
