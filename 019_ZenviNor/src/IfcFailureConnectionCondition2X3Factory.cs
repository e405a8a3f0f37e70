/// <summary>
/// Each call returns a new IFC2X3 IfcFailureConnectionCondition2X3 entity object.
/// </summary>
internal sealed class IfcFailureConnectionCondition2X3Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFailureConnectionCondition2X3();
}
