/*
 * Wraps a partial ARGB32 pixel loader so that each area it fills is also written to a pixel
 * writer. When the inner loader is an ICacheHolder, a value is taken from it before processing.
 * That value is passed back to it if processing throws, and the exception is then rethrown
 * unchanged.
 */
#nullable disable
using SelneNo;

internal sealed class CachingArgb32Loader : IPartialArgb32PixelLoader
{
  private readonly IPixelWriter pixelWriter;
  private readonly IPartialArgb32PixelLoader loader;

  public CachingArgb32Loader(IPixelWriter modifyCacheAction, IPartialArgb32PixelLoader loader)
  {
    this.pixelWriter = modifyCacheAction;
    this.loader = loader;
  }

  public void Process(Rectangle area, int[] pixels, Point objectPos, Point shapePos)
  {
    if (!(this.loader is ICacheHolder))
    {
      this.ProcessAndSave(area, pixels, objectPos, shapePos);
    }
    else
    {
      ICacheHolder cacheHolder = (ICacheHolder) this.loader;
      // The value must be taken before processing so that it can be returned on failure.
      object obj = cacheHolder.eF2S0xZXFKgpu();
      try
      {
        this.ProcessAndSave(area, pixels, objectPos, shapePos);
      }
      catch
      {
        cacheHolder.sWngON8WqoD5jYJ2Ka3jSRn(obj);
        throw;
      }
    }
  }

  public void ProcessAndSave(Rectangle area, int[] pixels, Point objectPos, Point shapePos)
  {
    this.loader.Process(area, pixels, objectPos, shapePos);
    // Results from resize loaders stay only in the caller's array and are not saved.
    if (this.loader is ResizeLoaderBase)
      return;
    this.pixelWriter.SaveArgb32Pixels(area, pixels);
  }
}
