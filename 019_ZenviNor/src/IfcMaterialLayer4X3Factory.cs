/// <summary>
/// Each call returns a new IFC4X3 IfcMaterialLayer4X3 entity object.
/// </summary>
internal sealed class IfcMaterialLayer4X3Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcMaterialLayer4X3();
}
