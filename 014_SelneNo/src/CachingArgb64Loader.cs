/*
 * Does the same for the 64-bit pixel path: each area the wrapped loader fills through Process64 is
 * then passed, with its pixels, to the raster filler. An ICacheHolder loader gets the same value
 * handoff on failure as in the 32-bit wrapper.
 */
#nullable disable
using System;
using SelneNo;

internal sealed class CachingArgb64Loader : IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
  private readonly IRasterFiller filler;
  private readonly IPartialArgb64PixelLoader loader;

  public CachingArgb64Loader(IRasterFiller actionOnColorData, IPartialArgb64PixelLoader loader)
  {
    this.filler = actionOnColorData;
    this.loader = loader;
  }

  public void Process(Rectangle area, int[] pixels, Point objectPos, Point shapePos)
  {
    // Only the 64-bit path is served, so the 32-bit member always throws.
    throw new NotSupportedException();
  }

  public void Process64(Rectangle area, long[] pixels, Point objectPos, Point shapePos)
  {
    if (!(this.loader is ICacheHolder))
    {
      this.ProcessAndCache64(area, pixels, objectPos, shapePos);
    }
    else
    {
      ICacheHolder cacheHolder = (ICacheHolder) this.loader;
      object obj = cacheHolder.eF2S0xZXFKgpu();
      try
      {
        this.ProcessAndCache64(area, pixels, objectPos, shapePos);
      }
      catch
      {
        cacheHolder.sWngON8WqoD5jYJ2Ka3jSRn(obj);
        throw;
      }
    }
  }

  public void ProcessAndCache64(Rectangle area, long[] pixels, Point objectPos, Point shapePos)
  {
    this.loader.Process64(area, pixels, objectPos, shapePos);
    // Unlike the 32-bit wrapper, no loader type is exempt, so every processed area reaches the
    // filler.
    this.filler.Fill(area, pixels);
  }
}
