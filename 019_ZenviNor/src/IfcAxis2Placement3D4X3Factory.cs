/// <summary>
/// Each call returns a new IFC4X3 IfcAxis2Placement3D4X3 entity object.
/// </summary>
internal sealed class IfcAxis2Placement3D4X3Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D4X3();
}
