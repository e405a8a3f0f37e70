/// <summary>
/// Each call returns a new IFC4 IfcTextLiteralWithExtent4 entity object.
/// </summary>
internal sealed class IfcTextLiteralWithExtent4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTextLiteralWithExtent4();
}
