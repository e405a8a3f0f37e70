/*
 * Re-slices a sequence of source chunks into regions of a target rectangle. When the region is as
 * wide as bounds, FullWidthCursor passes each chunk on as a block of whole rows. Otherwise
 * SubRegionCursor yields one row of region.Width items per step, reading rows from the current
 * chunk and pulling the next chunk when it runs out. The enumerator is its own enumerable, so
 * GetEnumerator returns this and repeated enumeration shares one position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aspose.PSD;

internal sealed class TileRegionEnumerator<T0> : IEnumerable<SourceRegion<T0>>, IEnumerable, IEnumerator<SourceRegion<T0>>, IDisposable, IEnumerator
{
  private readonly TileRegionEnumerator<T0>.RowCursor cursor;

  public TileRegionEnumerator(Rectangle region, Rectangle bounds, IEnumerator<SourceRegion<T0>> source)
  {
    // Only the widths decide which cursor is used.
    this.cursor = region.Width != bounds.Width ? (TileRegionEnumerator<T0>.RowCursor) new TileRegionEnumerator<T0>.SubRegionCursor(source, region, bounds) : new TileRegionEnumerator<T0>.FullWidthCursor(source, region.Location, bounds);
  }

  object IEnumerator.Current => this.Current;

  public SourceRegion<T0> Current => this.cursor.GetCurrent();

  public IEnumerator<SourceRegion<T0>> GetEnumerator() => this;

  IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

  public bool MoveNext() => this.cursor.AdvanceRow();

  public void Reset() => this.cursor.ResetCursor();

  /// <summary>
  /// Disposing the enumerator also disposes the source enumerator.
  /// </summary>
  public void Dispose() => this.cursor.Dispose();

  private abstract class RowCursor : IDisposable
  {
    protected readonly IEnumerator<SourceRegion<T0>> Source;
    private readonly Point initialPosition;
    /// <summary>
    /// Null before the first AdvanceRow and again after ResetCursor.
    /// </summary>
    private SourceRegion<T0> current;
    private Point position;

    public abstract bool AdvanceRow();

    protected RowCursor(IEnumerator<SourceRegion<T0>> source, Point startPosition)
    {
      this.Source = source;
      this.initialPosition = startPosition;
      this.SetPosition(startPosition);
    }

    public SourceRegion<T0> GetCurrent() => this.current;

    protected void SetCurrent(SourceRegion<T0> value) => this.current = value;

    protected Point GetPosition() => this.position;

    protected void SetPosition(Point value) => this.position = value;

    public virtual void ResetCursor()
    {
      this.SetPosition(this.initialPosition);
      this.SetCurrent(null);
      this.Source.Reset();
    }

    public void Dispose() => this.Source.Dispose();
  }

  private sealed class SubRegionCursor : TileRegionEnumerator<T0>.RowCursor
  {
    private readonly Rectangle region;
    private readonly Rectangle bounds;
    private Rectangle chunk;
    private bool hasPreviousChunk;
    private int columnOffset;

    public SubRegionCursor(
      IEnumerator<SourceRegion<T0>> source,
      Rectangle region,
      Rectangle bounds)
      : base(source, region.Location)
    {
      this.region = region;
      this.bounds = bounds;
      // A zero-height chunk at region.Y makes Bottom equal the start Y, so the first AdvanceRow
      // pulls a chunk.
      this.chunk = new Rectangle(this.bounds.X, this.region.Y, this.bounds.Width, 0);
    }

    public override bool AdvanceRow()
    {
      // Bottom equals the current Y once every row of the current chunk has been yielded.
      if (this.chunk.Bottom == this.GetPosition().Y)
      {
        if (!this.Source.MoveNext())
          return false;
        // The height counts full rows, plus one when the leftover partial row holds at least
        // region.Width items. With bounds width 10 and region width 4, Length 34 gives 3 + 1 = 4
        // rows and Length 32 gives 3.
        this.chunk = new Rectangle(this.bounds.X, this.GetPosition().Y, this.bounds.Width, (int) (this.Source.Current.Length / this.bounds.Width + Math.Sign(this.Source.Current.Length % this.bounds.Width / this.region.Width)));
        // The first chunk is read with no column shift; each later chunk is shifted by region.X -
        // bounds.X.
        this.columnOffset = this.hasPreviousChunk ? this.region.X - this.bounds.X : 0;
        this.hasPreviousChunk = true;
      }
      T0[] items = this.Source.Current.Items;
      // The offset is the chunk offset plus the full rows into the chunk plus the column shift:
      // Offset 100, width 10, two rows in and a shift of 3 give 123.
      long offset = this.Source.Current.Offset + (long) ((this.GetPosition().Y - this.chunk.Y) * this.chunk.Width + this.columnOffset);
      long width = this.region.Width;
      Point position = this.GetPosition();
      Size size = new Size(this.region.Width, 1);
      this.SetCurrent(new SourceRegion<T0>(items, offset, width, new Rectangle(position, size)));
      // Only Y advances; iteration ends when the source has no further chunk, not at the region's
      // bottom.
      this.SetPosition(new Point(this.GetPosition().X, this.GetPosition().Y + 1));
      return true;
    }

    public override void ResetCursor()
    {
      // Restoring the zero-height chunk makes the next AdvanceRow pull the first chunk again.
      this.chunk = new Rectangle(this.bounds.X, this.region.Y, this.bounds.Width, 0);
      this.hasPreviousChunk = false;
      base.ResetCursor();
    }
  }

  private sealed class FullWidthCursor : TileRegionEnumerator<T0>.RowCursor
  {
    private readonly Rectangle bounds;

    public FullWidthCursor(IEnumerator<SourceRegion<T0>> source, Point startPosition, Rectangle bounds)
      : base(source, startPosition)
    {
      this.bounds = bounds;
    }

    public override bool AdvanceRow()
    {
      if (!this.Source.MoveNext())
        return false;
      SourceRegion<T0> current = this.Source.Current;
      int width = this.bounds.Width;
      // Integer division leaves any partial row out of the area, though the length still covers
      // it: width 10 and length 25 give a 10 by 2 area of length 25, and Y then advances by 2.
      int height = (int) (current.Length / width);
      T0[] items = current.Items;
      long offset = current.Offset;
      long length = current.Length;
      Point position = this.GetPosition();
      Size size = new Size(width, height);
      Rectangle area = new Rectangle(position, size);
      this.SetCurrent(new SourceRegion<T0>(items, offset, length, area));
      this.SetPosition(new Point(this.GetPosition().X, this.GetPosition().Y + height));
      return true;
    }
  }
}
