/// <summary>
/// Returns a new IFC2X3 vertex-based texture map entity on each call.
/// </summary>
internal sealed class VertexTextureMapFactory : IEntityProvider2
{
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity()
    {
        return new ZenviNor.FileFormats.Ifc.IFC2X3.Entities.IfcVertexBasedTextureMap2X3();
    }
}
