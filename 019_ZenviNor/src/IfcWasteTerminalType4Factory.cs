/*
 * Returns a new IfcWasteTerminalType4 as an IIfcEntity on every GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

internal sealed class IfcWasteTerminalType4Factory : IEntityProvider2
{
  public IIfcEntity GetEntity() => (IIfcEntity) new IfcWasteTerminalType4();
}
