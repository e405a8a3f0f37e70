/// <summary>
/// Implements IEntityProvider2 by returning a new IFC4 IfcCompressor4 instance on every call.
/// </summary>
internal sealed class Ifc4CompressorFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() { return new ZenviNor.FileFormats.Ifc.IFC4.Entities.IfcCompressor4(); }
}
