/// <summary>
/// Returns a new IFC4X3 texture map entity on every call.
/// </summary>
internal sealed class TextureMapFactory : IEntityProvider2 {
    public ZenviNor.FileFormats.Ifc.IIfcEntity GetEntity() {
        return new ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcTextureMap4X3();
    }
};
