/*
 * Wraps each slice from the base enumerator in a segment tagged with the band of rows it covers in
 * Source.ceof. A running row offset advances per slice. When Source.ceoj is set and the slice is
 * partial, the data is copied into a private buffer, which ReleaseItem writes back unless
 * Source.ceoi is set.
 */
using System;

internal sealed class RowBandSource<T> : LockedEnumerator<T>
{
  private int rowOffset;
  private T[] buffer;

  protected override BufferSegment3<T> CreateWrapper(BufferSlice<T> slice)
  {
    ZenviNor.Rectangle area = Source.ceof;
    ZenviNor.Rectangle bounds;
    if (area.IsEmpty)
    {
      bounds = ZenviNor.Rectangle.Empty;
    }
    else
    {
      // Rows are elements divided by width; for example, 2000 elements at width 500 give 4 rows.
      int rows = (int) ((long) slice.ElementCount / (long) area.Width);
      bounds = new ZenviNor.Rectangle(area.X, area.Y + rowOffset, area.Width, rows);
      rowOffset += rows;
    }
    if (!Source.ceoj || slice.IsFullSpan())
    {
      buffer = (T[]) null;
      return new BufferSegment3<T>(slice.ToArray(), slice.StartOffset, slice.ElementCount, bounds);
    }
    buffer = new T[slice.ElementCount];
    MemoryUtility.CopyArrayRange((Array) slice.ToArray(), (long) slice.StartOffset, (Array) buffer, 0L, (long) slice.ElementCount);
    return new BufferSegment3<T>(buffer, bounds);
  }

  protected override void ReleaseItem(BufferSlice<T> slice)
  {
    if (buffer == null)
      return;
    if (!Source.ceoi)
      MemoryUtility.CopyArrayRange((Array) buffer, 0L, (Array) slice.ToArray(), (long) slice.StartOffset, (long) slice.ElementCount);
    buffer = (T[]) null;
  }

  public override void ReleaseHandle()
  {
    // Resets the row offset so the next pass starts at the area's top.
    rowOffset = 0;
    base.ReleaseHandle();
  }
}
