/// <summary>
/// Each call returns a new IFC4 IfcVibrationIsolator4 entity object.
/// </summary>
internal sealed class IfcVibrationIsolator4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcVibrationIsolator4();
}
