/// <summary>
/// Each call returns a new IFC4 IfcMaterialConstituent4 entity object.
/// </summary>
internal sealed class IfcMaterialConstituent4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMaterialConstituent4();
}
