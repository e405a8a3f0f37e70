/*
 * Receives ARGB pixel rectangles one piece at a time, passes them to the subclass's ProcessPixels,
 * and saves them back into the image. If a piece differs from the full bounds and NeedsSplitting
 * is true, pieces are gathered in a buffer and handled together when the piece ending at the
 * bottom-right corner arrives. Otherwise each piece is processed and saved as it comes. In both
 * modes OnComplete runs after that last piece, and ShouldSkipSave can suppress saving.
 */
using System.Collections.Generic;
using SelneNo;

internal abstract partial class PartialRasterProcessor : DisposableObject, IPartialArgb32PixelLoader
{
  private readonly RasterImage image;
  private readonly Rectangle bounds;
  /// <summary>
  /// Collects pieces in splitting mode; it is disposed and cleared after the last piece, and again
  /// when the processor is disposed.
  /// </summary>
  private RasterBuffer2<int> buffer;

  protected abstract void ProcessPixels(ValueFactory<IEnumerable<BoundedIndices>> pixels);

  protected PartialRasterProcessor(RasterImage image, Rectangle bounds)
  {
    this.image = image;
    this.bounds = bounds;
  }

  protected RasterImage GetRasterImage()
  {
    return this.image;
  }

  protected Rectangle GetBounds()
  {
    return this.bounds;
  }

  protected virtual bool NeedsSplitting()
  {
    return false;
  }

  protected virtual bool ShouldSkipSave()
  {
    return false;
  }

  public void Process(Rectangle rectangle, int[] data, Point imageSize, Point imageCenter)
  {
    // A piece counts as last when its right and bottom edges match the bounds, so the bottom-right
    // piece must arrive last.
    bool isLastPart = rectangle.Right == this.bounds.Right && rectangle.Bottom == this.bounds.Bottom;
    if (!(rectangle == this.bounds) && this.NeedsSplitting())
    {
      this.FillBuffer(rectangle, data);
      if (!isLastPart)
        return;
      this.ProcessPixels(new ValueFactory<IEnumerable<BoundedIndices>>(this.GetBufferedPixels));
      this.OnComplete();
      if (!this.ShouldSkipSave())
      {
        foreach (BufferRegion<int> region in this.buffer.GetRegion(true))
          this.image.SaveArgb32Pixels(region.Bounds, region.Data);
      }
      this.buffer.Dispose();
      this.buffer = (RasterBuffer2<int>) null;
    }
    else
    {
      this.ProcessPixels(new ValueFactory<IEnumerable<BoundedIndices>>(() =>
      {
        List<BoundedIndices> pixelSpans = new List<BoundedIndices>();
        BoundedIndices span = default(BoundedIndices);
        span.SetIndices(data);
        span.SetBounds(rectangle);
        pixelSpans.Add(span);
        return (IEnumerable<BoundedIndices>) pixelSpans;
      }));
      if (isLastPart)
        this.OnComplete();
      if (this.ShouldSkipSave())
        return;
      this.image.SaveArgb32Pixels(rectangle, data);
    }
  }

  protected virtual void OnComplete()
  {
  }

  protected override void ReleaseManagedResources()
  {
    if (this.buffer != null)
      this.buffer.Dispose();
    base.ReleaseManagedResources();
  }

  /// <summary>
  /// Wraps a buffered region's data and bounds as one BoundedIndices entry.
  /// </summary>
  private static BoundedIndices ToIndices(BufferRegion<int> region)
  {
    BoundedIndices indices = default(BoundedIndices);
    indices.SetIndices(region.Data);
    indices.SetBounds(region.Bounds);
    return indices;
  }
}
