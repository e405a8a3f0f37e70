/// <summary>
/// Creates a fresh IfcVertexPoint4X3 entity from the IFC4X3 entity set on every call.
/// </summary>
internal sealed class VertexPointFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcVertexPoint4X3();
    }
}
