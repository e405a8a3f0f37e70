/// <summary>
/// Returns a new IFC4 relation assigning to a product, per call.
/// </summary>
internal sealed class IfcRelAssignsToProduct : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcRelAssignsToProduct4(); }
}
