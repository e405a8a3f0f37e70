/// <summary>
/// Creates a fresh IfcFillAreaStyle2X3 entity from the IFC2X3 entity set on every call.
/// </summary>
internal sealed class FillAreaStyleFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcFillAreaStyle2X3();
    }
}
