/*
 * Declares what a concrete visitor must supply: Prepare, Visit and Complete for each node,
 * measuring and locating rectangles, drawing resources, painting raster images, and taking and
 * restoring a state snapshot.
 */
#nullable disable
internal abstract class ElementVisitor5
{
  /// <summary>
  /// Bound to the renderer's RenderTo at construction, so subclasses can forward a node and its
  /// context to that renderer through this delegate.
  /// </summary>
  protected readonly ElementVisitor5.ElementAction EventDispatcher;

  public abstract void Prepare(FileCacheKey node, DeviceContext context);

  public abstract void Complete(FileCacheKey node, DeviceContext context);

  public abstract void Visit(FileCacheKey node, DeviceContext context);

  public abstract IntRectangle Measure(StoreHandle store, DeviceContext context);

  public abstract void Draw(DisposableResource resource, IntRectangle bounds, DeviceContext context);

  public abstract IntHolder2 Snapshot(DeviceContext context);

  public abstract void Paint(RasterImage3 image, IntRectangle source, IntRectangle target, GraphicsState2 state, DeviceContext context);

  /// <summary>
  /// Takes the IntHolder2 value that Snapshot returns.
  /// </summary>
  public abstract void Restore(IntHolder2 state, DeviceContext context);

  public abstract StoreHandle CreateStore(DeviceContext context);

  public abstract FloatRect Locate(IntRectangle bounds, DeviceContext context);

  protected ElementVisitor5(ForwardingRenderer renderer) => this.EventDispatcher = new ElementVisitor5.ElementAction(renderer.RenderTo);

  public delegate void LayoutAction(
    RasterOperation operation,
    RasterImage3 image,
    IntRectangle source,
    IntRectangle target,
    Color2 color,
    AffineMatrix8 transform,
    RenderBridge bridge,
    DeviceContext context);

  public delegate void ElementAction(FileCacheKey node, DeviceContext context);
}
