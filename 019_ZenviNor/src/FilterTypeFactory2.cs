/*
 * Produces a fresh IfcFilterType4 entity on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable

internal sealed class FilterTypeFactory2 : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcFilterType4();
}
