/*
 * Returns a new IfcDuctSilencerType4X3 entity, typed as IIfcEntity, on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class IfcDuctSilencerType4X3Factory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcDuctSilencerType4X3();
}
