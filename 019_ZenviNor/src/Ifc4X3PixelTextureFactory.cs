/*
 * Creates a new IFC4X3 pixel texture entity instance on every call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

internal sealed class Ifc4X3PixelTextureFactory : IEntityProvider2
{
    public IIfcEntity GetEntity()
    {
        return new IfcPixelTexture4X3();
    }
}
