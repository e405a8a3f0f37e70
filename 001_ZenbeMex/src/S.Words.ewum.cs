/// <summary>
/// Disposable IBlockEditor extension that produces Drawable objects from images and shapes, sets a
/// dirty region, configures format and geometry options, and accepts a list of CacheEntry items.
/// </summary>
internal interface IDocumentWriter : IBlockEditor, System.IDisposable
{
  void SetDirtyRegion(IFontConsumer consumer, IRectangleLayout layout);

  Drawable Render(ImageDescriptor image, System.Drawing.RectangleF bounds, int flags);

  Drawable RenderElement(DrawingShape shape, GeometryKind kind, int flags);

  bool ConfigureFormat(ColorCode code, bool flag);

  bool ConfigureOptions(GeometryKind kind);

  void SetCache(IndexedList2<CacheEntry> cache);
}
