/*
 * Hands out a new IfcShadingDevice4 instance on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable enable
internal sealed class ShadingDeviceEntityFactory : IEntityProvider2
{
  public IIfcEntity GetEntity()
  {
    return new IfcShadingDevice4();
  }
}
