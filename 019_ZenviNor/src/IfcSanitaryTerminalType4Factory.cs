/// <summary>
/// Each call returns a new IFC4 IfcSanitaryTerminalType4 entity object.
/// </summary>
internal sealed class IfcSanitaryTerminalType4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcSanitaryTerminalType4();
}
