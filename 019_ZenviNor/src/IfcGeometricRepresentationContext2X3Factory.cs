/// <summary>
/// Each call returns a new, separate IFC2X3 IfcGeometricRepresentationContext2X3 entity object.
/// </summary>
internal sealed class IfcGeometricRepresentationContext2X3Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGeometricRepresentationContext2X3();
}
