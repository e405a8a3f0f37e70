/// <summary>
/// Each call returns a new, separate IFC2X3 IfcGeometricRepresentationSubContext2X3 entity object.
/// </summary>
internal sealed class IfcGeometricRepresentationSubContext2X3Factory : IEntityProvider2
{
   public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() => new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcGeometricRepresentationSubContext2X3();
}
