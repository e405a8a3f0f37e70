/*
 * Supplies a new IfcBlobTexture4 entity object on each GetEntity call.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;

#nullable disable
internal sealed class BlobTextureFactory : IEntityProvider2
{
  public IIfcEntity GetEntity() => new IfcBlobTexture4();
}
