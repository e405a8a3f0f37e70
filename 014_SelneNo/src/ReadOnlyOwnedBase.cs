/*
 * Reports an owner derived from the cached image, or null when there is none, and refuses to set
 * one by throwing NotSupportedException.
 */
using System;

internal abstract class ReadOnlyOwnedBase : RasterImageLoaderBase, IDisposableRaster
{
  public MemoryTracker GetOwner() => this.CachedImage?.dobu();

  public void SetOwner(MemoryTracker owner) => throw new NotSupportedException();
}
