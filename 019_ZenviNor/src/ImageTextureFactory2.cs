/*
 * Creates a new IfcImageTexture4X3 entity on each call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

#nullable disable

internal sealed class ImageTextureFactory2 : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcImageTexture4X3();
}
