/*
 * Supplies a new IfcCShapeProfileDef4 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable
internal sealed class CShapeProfileDefFactory2 : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcCShapeProfileDef4();
}
