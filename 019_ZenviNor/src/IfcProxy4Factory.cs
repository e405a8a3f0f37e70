/*
 * Returns a new IFC4 IfcProxy4 entity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcProxy4Factory : IEntityProvider2
{
  public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
    return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcProxy4();
  }
}
