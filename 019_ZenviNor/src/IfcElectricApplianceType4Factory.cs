/// <summary>
/// Each call returns a new IFC4 IfcElectricApplianceType4 entity object.
/// </summary>
internal sealed class IfcElectricApplianceType4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcElectricApplianceType4();
}
