using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable enable
/// <summary>
/// Supplies a new IFC4X3 material profile entity for each call.
/// </summary>
internal sealed class MaterialProfileEntityFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcMaterialProfile4X3();
}
