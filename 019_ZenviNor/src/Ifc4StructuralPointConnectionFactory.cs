/// <summary>
/// Implements IEntityProvider2 by returning a new IfcStructuralPointConnection4 instance on every
/// call.
/// </summary>
internal sealed class Ifc4StructuralPointConnectionFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcStructuralPointConnection4(); }
}
