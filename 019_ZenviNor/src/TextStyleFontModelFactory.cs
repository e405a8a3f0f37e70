/*
 * Supplies a new IfcTextStyleFontModel4 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable
internal sealed class TextStyleFontModelFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcTextStyleFontModel4();
}
