/// <summary>
/// Supplies a new IFC4X3 transformer entity on each call.
/// </summary>
internal sealed class TransformerFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTransformer4X3();
    }
}
