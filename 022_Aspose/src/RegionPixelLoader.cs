/*
 * Gathers 64-bit pixels for a fixed rectangle from chunks delivered one call at a time. A chunk
 * equal to the bounds is kept as the buffer itself. Any other chunk has its overlap with the
 * bounds copied into a buffer that is allocated on first need. The 32-bit path always throws
 * NotSupportedException, so this loader only serves 64-bit callers.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.CoreExceptions;

internal sealed class RegionPixelLoader : IPartialArgb64PixelLoader, IPartialArgb32PixelLoader
{
  private readonly Rectangle bounds;
  private long[] buffer;

  public RegionPixelLoader(Rectangle bounds) => this.bounds = bounds;

  public Rectangle GetBounds() => this.bounds;

  public long[] GetBuffer() => this.buffer;

  public void Process(Rectangle pixelsRectangle, int[] pixels, Point start, Point end)
  {
    throw new NotSupportedException(StringTable.DecodeString(2109675240) + this.GetType().FullName + StringTable.DecodeString(2109675037));
  }

  public void Process64(Rectangle pixelsRectangle, long[] pixels, Point start, Point end)
  {
    if (pixelsRectangle.Equals((object) this.GetBounds()))
    {
      // Keeps the caller's array without copying it. Later changes to that array show in the
      // buffer, and it replaces any rows copied before.
      this.buffer = pixels;
    }
    else
    {
      Rectangle rectangle = Rectangle.Intersect(this.GetBounds(), pixelsRectangle);
      if (rectangle.Width <= 0 || rectangle.Height <= 0)
        return;
      if (this.buffer == null)
      {
        try
        {
          // Sized as width × height in long arithmetic. Allocation or size failures are rethrown
          // as FrameworkException.
          this.buffer = new long[(long) this.GetBounds().Width * (long) this.GetBounds().Height];
        }
        catch (OutOfMemoryException)
        {
          throw new FrameworkException(StringTable.DecodeString(2109728780));
        }
        catch (OverflowException)
        {
          throw new FrameworkException(StringTable.DecodeString(2109728780));
        }
      }
      // These are the row start offsets in the source and the target. With bounds (0, 0, 100, 50)
      // and a chunk at (0, 10, 100, 5), the source starts at 0 and the target at 10 × 100 = 1000.
      int index = (rectangle.Top - pixelsRectangle.Top) * pixelsRectangle.Width;
      int num = (rectangle.Top - this.GetBounds().Top) * this.GetBounds().Width;
      // When the chunk spans the same columns as the bounds, the overlapping rows are contiguous
      // in both arrays and copy as one block: 500 longs in the example above.
      if (pixelsRectangle.Left == this.GetBounds().Left && pixelsRectangle.Right == this.GetBounds().Right)
      {
        Array.Copy((Array) pixels, index, (Array) this.buffer, num, rectangle.Width * rectangle.Height);
      }
      else
      {
        int sourceIndex = index + (rectangle.Left - pixelsRectangle.Left);
        int targetIndex = num + (rectangle.Left - this.GetBounds().Left);
        int width = pixelsRectangle.Width;
        int targetWidth = this.GetBounds().Width;
        // Otherwise each row copies rectangle.Width values, stepping by each array's own width.
        for (int row = 0; row < rectangle.Height; ++row)
        {
          Array.Copy((Array) pixels, sourceIndex, (Array) this.buffer, targetIndex, rectangle.Width);
          sourceIndex += width;
          targetIndex += targetWidth;
        }
      }
    }
  }
}
