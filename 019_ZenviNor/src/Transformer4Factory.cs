/// <summary>
/// Returns a fresh IFC4 IfcTransformer4 entity instance on every call.
/// </summary>
internal sealed class Transformer4Factory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcTransformer4();
    }
}
