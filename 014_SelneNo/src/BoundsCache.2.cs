using System.Collections.Generic;
using SelneNo;

/// Provides methods to get and release shared resources for raster operations
internal static class BoundsCache
{
  public static object SyncLock = new object();

  private static readonly Dictionary<ImageHolder<IObjectWithBounds>, BoundsTileCache> cache = new Dictionary<ImageHolder<IObjectWithBounds>, BoundsTileCache>();

  /// <summary>
  /// Gets the shared resources object for the specified raster image.
  /// </summary>
  /// <param name="image">The parent image.</param>
  /// <param name="bounds">The image bounds.</param>
  /// <param name="rgbPixels">The RGB pixels.</param>
  /// <param name="additionalId">The additional identifier.</param>
  /// <returns>The <see cref="BoundsTileCache"/> </returns>
  public static BoundsTileCache CreateForRaster(RasterImage image, Rectangle bounds, int[] rgbPixels, int additionalId)
  {
    object[] args = new object[4]{ (object) image, (object) bounds, (object) rgbPixels, (object) additionalId };
    return (BoundsTileCache) ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), string.Empty, args);
  }

  /// <summary>
  /// Gets the shared resources object dedicated to the specified object.
  /// </summary>
  /// <param name="parent">Parent object.</param>
  /// <param name="additionalId">Additional identifier.</param>
  /// <returns>Shared resources instance.</returns>
  public static BoundsTileCache CreateForBounds(IObjectWithBounds parent, int additionalId)
  {
    object[] args = new object[2]{ (object) parent, (object) additionalId };
    return (BoundsTileCache) ScriptResourceLoader.GetSharedEngine().nsu(ScriptResourceLoader.GetResourceStream(), string.Empty, args);
  }

  /// <summary>
  /// Destroys the shared resources bound to the specified object.
  /// </summary>
  /// <param name="parent">Parent object.</param>
  public static void Release(IObjectWithBounds parent)
  {
    ImageHolder<IObjectWithBounds> keyValue = new ImageHolder<IObjectWithBounds>(parent);
    lock (BoundsCache.cache)
      BoundsCache.cache.Remove(keyValue);
    WeakDisposalRegistry.Unregister(keyValue, false);
  }
}
