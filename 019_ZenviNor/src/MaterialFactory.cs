/*
 * Creates a new IfcMaterial2X3 and returns it as an IIfcEntity on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

internal sealed class MaterialFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcMaterial2X3();
}
