/*
 * Passes its region, partial ARGB loader and cache unchanged to the base loader.
 */
namespace Aspose.PSD
{
  internal sealed class ArgbPartialLoader : PixelLoaderBase2
  {
    public ArgbPartialLoader(int x, int y, int width, int height, IPartialArgb32PixelLoader loader, Cache cache)
      : base(x, y, width, height, loader, cache)
    {
    }
  }
}
