/*
 * Records the region and pixel buffer, then fills the buffer from the image. Next it runs a
 * renderer cached under a key built from the target's and ancl's hash codes. Finally it writes
 * tiles for the rectangle.
 */
namespace ZenviNor.Internal
{
  internal sealed class ScanlineRenderer : RasterTileBase
  {
    public override void Rasterize(
      ZenviNor.Rectangle rectangle,
      RasterImage3 image,
      int[] pixels)
    {
      this.SetRegion(rectangle);
      this.SetPixels(pixels);
      BitmapIo.ReadPixels(image, pixels);
      int key = this.target.GetHashCode() ^ RendererCache.ancl.GetHashCode();
      RendererCache.GetRenderer(this.target, key).djoe(rectangle, (System.Collections.Generic.IList<int>) pixels);
      TileWriter2.WriteTiles(rectangle, (IBoundsAware) this, (IContentSource) this.target);
    }
  }
}
