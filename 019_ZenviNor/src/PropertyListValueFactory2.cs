/*
 * Provider that creates a new IfcPropertyListValue2X3 entity each time.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Entities;

#nullable disable

internal sealed class PropertyListValueFactory2 : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcPropertyListValue2X3();
}
