/// <summary>
/// Each call returns a new IFC2X3 IfcDiscreteAccessory2X3 entity object.
/// </summary>
internal sealed class IfcDiscreteAccessory2X3Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcDiscreteAccessory2X3();
}
