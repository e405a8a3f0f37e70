/*
 * Copies the pixels of a requested rectangle into a caller's array. A request for the full bounds
 * goes to an unnamed method. Any other request uses a buffer that bppr() creates once and that is
 * kept until disposal; offsets are computed against its BufferRect, and the method returns null.
 */
using System.Collections.Generic;

internal abstract partial class PixelBufferReader : ImageFilterBase
{
  private BufferedList<long> pixelBuffer;
  private bool initialized;

  public bool IsInitialized() => this.initialized;

  public void SetInitialized(bool value) => this.initialized = value;

  protected BufferedList<long> GetPixelBuffer() => this.pixelBuffer;

  public IEnumerable<ClipRegionData> ReadPixels(SelneNo.Rectangle bounds, long[] argbOut)
  {
    if (bounds == this.GetBounds())
      return this.__n755f4b428b98a939b3b089f4(argbOut);
    if (this.pixelBuffer == null)
      this.pixelBuffer = this.bppr();
    SelneNo.Rectangle bufferRect;
    // When the left edge and width match the buffer, the rows are contiguous and one copy from the
    // first requested row covers them; otherwise each row is copied separately.
    if (bounds.Left != (bufferRect = this.pixelBuffer.BufferRect).Left || bounds.Width != bufferRect.Width)
    {
      for (int index = 0; index < bounds.Height; ++index)
      {
        long destIndex = (long) index * (long) bounds.Width;
        // Example: with a buffer at left 10, top 20, width 50 and a request at left 15, top 22,
        // row 0 is read from (22 - 20) * 50 + 15 - 10 = 105.
        ArrayUtils.CopyElements<long>((IList<long>) argbOut, destIndex, (IList<long>) this.pixelBuffer, (long) (bounds.Top + index - this.pixelBuffer.BufferRect.Top) * this.pixelBuffer.BufferRect.Width + bounds.Left - this.pixelBuffer.BufferRect.Left, (long) bounds.Width);
      }
    }
    else
      ArrayUtils.CopyElements<long>((IList<long>) argbOut, 0L, (IList<long>) this.pixelBuffer, (long) (bounds.Top - this.pixelBuffer.BufferRect.Top) * (long) bounds.Width, (long) bounds.Width * (long) bounds.Height);
    return null;
  }

  public virtual IEnumerable<ClipRegionData> EnumerateBufferPixels()
  {
    return this.pixelBuffer != null ? this.__n755f4b428b98a939b3b089f4(this.pixelBuffer.GetInnerList()) : null;
  }

  protected static ClipRegionData CreateRegion(ImageTile<long> tile)
  {
    return new ClipRegionData(tile.bounds, tile.data);
  }

  protected override void ReleaseManagedResources()
  {
    // The buffer is disposed before the base class releases its own resources; a null buffer is
    // skipped.
    System.IDisposable disposable = this.pixelBuffer;
    if (disposable != null)
      disposable.Dispose();
    base.ReleaseManagedResources();
  }

  private static class RegionCache
  {
    public static ItemPredicate<ImageTile<long>, ClipRegionData> Entries;
  }
}
