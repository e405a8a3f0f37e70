/// <summary>
/// Stands in front of another FrameRenderer and forwards each drawing call only for the parts
/// inside a Brush5 region. Spans and indexed rows are cut into the region's runs on one scanline,
/// and columns and rectangles are cut into its tiles. Initialize must be called before any write,
/// because both fields start null.
/// </summary>
internal sealed class ClipRegionFilter : FrameRenderer
{
  private FrameRenderer target;
  private Brush5 clip;

  public void Initialize(FrameRenderer renderer, Brush5 region)
  {
    this.target = renderer;
    this.clip = region;
  }

  public override void WriteIndexedRow(int x, int y, byte[] values, short[] counts)
  {
    // The row is run-length encoded, with each run's count stored at the offset of its first pixel
    // from x, and the row's width is the sum of counts up to the zero terminator. The arrays are
    // edited in place.
    int length = FrameRenderer.SumUntilZero(counts);
    Brush5.RunEnumerator runs = new Brush5.RunEnumerator(this.clip, y, x, x + length);
    int runStart = 0;
    int runEnd = 0;
    int previousEnd = x;
    int valueOffset = 0;
    int countOffset = 0;
    while (runs.NextRun(ref runStart, ref runEnd))
    {
      BitStateTable.SplitBlock(counts, countOffset, values, valueOffset, runStart - x, runEnd - runStart);
      // A gap between clip runs becomes a single entry with value 0 and the gap's length as its
      // count.
      if (runStart > previousEnd)
      {
        int index = previousEnd - x;
        values[index] = 0;
        counts[index] = (short) (runStart - previousEnd);
      }
      previousEnd = runEnd;
    }
    // No run intersected the row, so nothing is forwarded.
    if (previousEnd <= x)
      return;
    counts[previousEnd - x] = 0;
    // For a negative x, the first entry is dropped by shifting both arrays left by its count and
    // advancing x by the same amount. The counts array copies one extra slot so the terminator
    // moves with it.
    if (x < 0)
    {
      int skipped = counts[0];
      int remaining = previousEnd - x - skipped;
      System.Array.Copy(values, skipped, values, 0, remaining);
      System.Array.Copy(counts, skipped, counts, 0, remaining + 1);
      x += skipped;
    }
    this.target.WriteIndexedRow(x, y, values, counts);
  }

  public override void WriteSpan(int x, int y, int length)
  {
    Brush5.RunEnumerator runs = new Brush5.RunEnumerator(this.clip, y, x, x + length);
    int runStart = 0;
    int runEnd = 0;
    while (runs.NextRun(ref runStart, ref runEnd))
      this.target.WriteSpan(runStart, y, runEnd - runStart);
  }

  public override void WriteSingle(int x, int y, int height, byte alpha)
  {
    IntRect bounds = default(IntRect);
    bounds.SetBounds(x, y, x + 1, y + height);
    Brush5.TileIterator tiles = new Brush5.TileIterator(this.clip, bounds);
    while (!tiles.IsDone())
    {
      IntRect tile = tiles.GetCurrent();
      this.target.WriteSingle(x, tile.Top, tile.GetHeight(), alpha);
      tiles.MoveNext();
    }
  }

  public override void WriteRepeated(int x, int y, int width, int height)
  {
    IntRect bounds = default(IntRect);
    bounds.SetBounds(x, y, x + width, y + height);
    Brush5.TileIterator tiles = new Brush5.TileIterator(this.clip, bounds);
    while (!tiles.IsDone())
    {
      IntRect tile = tiles.GetCurrent();
      this.target.WriteRepeated(tile.Left, tile.Top, tile.GetWidth(), tile.GetHeight());
      tiles.MoveNext();
    }
  }

  public override void WriteEdgedRect(
    int x,
    int y,
    int width,
    int height,
    byte leftAlpha,
    byte rightAlpha)
  {
    IntRect bounds = default(IntRect);
    // The rectangle spans width + 2 columns, with an edge column on each side of the interior. A
    // tile keeps an edge alpha only if it touches that outer edge. For example, with x 10 and
    // width 4, a tile from 12 to 16 gets left alpha 255 and becomes WriteEdgedRect(12, …, 2, …,
    // 255, rightAlpha).
    bounds.SetBounds(x, y, x + width + 2, y + height);
    Brush5.TileIterator tiles = new Brush5.TileIterator(this.clip, bounds);
    while (!tiles.IsDone())
    {
      IntRect tile = tiles.GetCurrent();
      byte tileLeftAlpha = tile.Left == x ? leftAlpha : byte.MaxValue;
      byte tileRightAlpha = tile.Right == x + width + 2 ? rightAlpha : byte.MaxValue;
      if (tileLeftAlpha == byte.MaxValue && tileRightAlpha == byte.MaxValue)
        this.target.WriteRepeated(tile.Left, tile.Top, tile.GetWidth(), tile.GetHeight());
      else if (tile.GetWidth() == 1)
      {
        if (tile.Left == x)
          this.target.WriteSingle(tile.Left, tile.Top, tile.GetHeight(), tileLeftAlpha);
        else
          this.target.WriteSingle(tile.Left, tile.Top, tile.GetHeight(), tileRightAlpha);
      }
      else
        this.target.WriteEdgedRect(tile.Left, tile.Top, tile.GetWidth() - 2, tile.GetHeight(), tileLeftAlpha, tileRightAlpha);
      tiles.MoveNext();
    }
  }
}
