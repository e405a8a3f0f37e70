using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

/// <summary>
/// Each call yields a fresh IFC4 texture map entity.
/// </summary>
internal sealed class TextureMapFactory2 : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcTextureMap4();
    }
}
