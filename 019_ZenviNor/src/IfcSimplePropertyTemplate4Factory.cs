/*
 * Returns a new IfcSimplePropertyTemplate4 entity, typed as IIfcEntity, on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcSimplePropertyTemplate4Factory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcSimplePropertyTemplate4();
}
