/// <summary>
/// Each call returns a new IFC4 IfcMedicalDevice4 entity object.
/// </summary>
internal sealed class IfcMedicalDevice4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcMedicalDevice4();
}
