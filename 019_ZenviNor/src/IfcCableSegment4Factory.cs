/// <summary>
/// Each call returns a new IFC4 IfcCableSegment4 entity object.
/// </summary>
internal sealed class IfcCableSegment4Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCableSegment4();
}
