/*
 * Returns a new SpatialIndexObject as the builder on every GetBuilder call.
 */
namespace SelneNo.FileFormats.OpenDocument
{
  [Tag]
  internal sealed class BuilderFactory : IBuilderProvider
  {
    public EntityWithChildren GetBuilder()
    {
      return new SpatialIndexObject();
    }
  }
}
