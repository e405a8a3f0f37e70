/*
 * Downsamples image rows by averaging ARGB pixels over blocks of source columns and rows. Copy
 * receives incoming rows and accumulates them into the TileStore, which supplies per-output-column
 * source widths and per-output-row source spans. Render reads source rows through a RowCache that
 * is created on first use, then averages each block. It passes every finished row at or below the
 * rectangle's top to the engine's Copy. SaveState and RestoreState delegate to the store's
 * snapshots.
 */
using System;

internal sealed class TileAccumulator : ImageProcessorBase, IResampler
{
  private readonly CopyStepBase engine;
  private readonly int height;
  private readonly int recHeight;
  private readonly int width;
  private readonly int recWidth;
  private RowCache rowCache;
  private TileStore<int> tileStore;

  public TileAccumulator(int width, int recWidth, int recHeight, int height, CopyStepBase decodingEngine, BufferFactory3 imageOptions)
    : base(width, recWidth, recHeight, height, decodingEngine, imageOptions)
  {
    this.width = width;
    this.recWidth = recWidth;
    this.recHeight = recHeight;
    this.height = height;
    this.engine = decodingEngine;
    this.tileStore = new TileStore<int>(width, recWidth, recHeight, height, this.GetScaleX(), this.GetScaleY(), decodingEngine);
  }

  public void Render(IntRect rectSrc, ColorSpace3 frame)
  {
    int width = rectSrc.GetWidth();
    int bottom = rectSrc.Bottom();
    int top = rectSrc.Top();
    int[] columnWidths = this.tileStore.GetColumnWidths();
    TileStore<int>.RowSpan[] rowSpans = this.tileStore.GetRowSpans();
    // Starts at the nearest earlier row with a non-empty span, because rows with no span keep the
    // values left in data by the previous row.
    int startRow = this.FindStartRow(top);
    int[] data = new int[this.recHeight];
    if (this.rowCache == null)
    {
      long pixelBufferMaxMemory = frame.GetOptions().GetPixelBufferMaxMemory();
      // The cache is sized once, on the first call, at frame width x 4 x rectangle height /
      // divisor and capped by a positive PixelBufferMaxMemory: width 100, height 50 and divisor 2
      // give 10000.
      int cacheSize = (int) Math.Ceiling((double) (((ImageBase) frame).GetWidth() * 4 * rectSrc.GetHeight() / this.GetRowDivisor()));
      if (pixelBufferMaxMemory > 0L)
        cacheSize = (int) Math.Min(pixelBufferMaxMemory, (long) cacheSize);
      this.rowCache = new RowCache(frame, cacheSize);
    }
    int cachedRow = -1;
    long rowOffset = 0;
    RowCache cache = this.rowCache;
    int[] buffer = (int[]) null;
    CopyStepBase engine = this.engine;
    for (int row = startRow; row < bottom; ++row)
    {
      // A row beyond the span table emits the current data once and ends the whole render.
      if (rowSpans.Length <= row)
      {
        engine.Copy(new IntRect(0, row, width, 1), data, new PackedPoint(0, row), new PackedPoint(width, row + 1));
        return;
      }
      int spanRows = rowSpans[row].GetCount();
      // An empty span on the top row is still read as one source row.
      int rowCount = spanRows == 0 && row == top ? 1 : spanRows;
      int sourceColumn = 0;
      int targetColumn = 0;
      for (int column = 0; column < width; ++column)
      {
        int columnWidth = columnWidths[column];
        int alphaSum = 0;
        int redSum = 0;
        int greenSum = 0;
        int blueSum = 0;
        int sourceRow = rowSpans[row].GetStart();
        int transparentCount = 0;
        for (int rowIndex = 1; rowIndex <= rowCount; ++rowIndex)
        {
          // The row offset and buffer are fetched only when the source row changes, and rows past
          // the frame's bottom are clamped to its last row.
          if (sourceRow != cachedRow)
          {
            if (sourceRow >= frame.GetHeight())
              sourceRow = frame.GetHeight() - 1;
            cachedRow = sourceRow;
            rowOffset = cache.GetRowOffset(cachedRow);
            buffer = cache.GetBuffer();
          }
          long position = rowOffset + (long) sourceColumn;
          for (int pixelIndex = 1; pixelIndex <= columnWidth; ++pixelIndex)
          {
            int pixel = buffer[position];
            int alpha = pixel >> 24 & (int) byte.MaxValue;
            if (alpha == 0)
              ++transparentCount;
            alphaSum += (int) (byte) alpha;
            if (alpha > 0)
            {
              redSum += (int) (byte) (pixel >> 16);
              greenSum += (int) (byte) (pixel >> 8);
              blueSum += (int) (byte) pixel;
            }
            ++position;
          }
          ++sourceRow;
        }
        if (rowCount > 0 && columnWidth > 0)
        {
          int pixelCount = columnWidth * rowCount;
          byte alpha = (byte) (alphaSum / pixelCount);
          // Alpha is averaged over all pixels, but colour only over non-transparent ones when some
          // but not all are transparent. For example, 4 pixels with 1 transparent divide alpha by
          // 4 and colour by 3, and an all-transparent block gives colour 0.
          if (transparentCount > 0 && transparentCount < pixelCount)
            pixelCount -= transparentCount;
          byte red = (byte) (redSum / pixelCount);
          byte green = (byte) (greenSum / pixelCount);
          byte blue = (byte) (blueSum / pixelCount);
          data[targetColumn] = (int) alpha << 24 | (int) red << 16 | (int) green << 8 | (int) blue;
        }
        else if (columnWidth <= 0 && targetColumn > 0)
          data[targetColumn] = data[targetColumn - 1];
        // A zero-width column reuses its left neighbour's value, and source columns advance by
        // each block's width.
        sourceColumn += columnWidth;
        ++targetColumn;
      }
      if (row >= top)
        engine.Copy(new IntRect(0, row, width, 1), data, new PackedPoint(0, row), new PackedPoint(width, row + 1));
    }
  }

  public override void Copy(IntRect rect, int[] buffer, PackedPoint start, PackedPoint end)
  {
    // Incoming rows go into the tile store regardless of start and end, and each call advances
    // progress once.
    this.tileStore.Accumulate(rect, buffer);
    this.GetProgress().Advance();
  }

  private int FindStartRow(int rectY)
  {
    int index = rectY;
    if (this.tileStore.GetRowSpans().Length <= index)
      return index;
    while (index > 0 && this.tileStore.GetRowSpans()[index].GetCount() == 0)
      --index;
    return index;
  }

  public object SaveState()
  {
    return this.tileStore.CreateSnapshot();
  }

  public void RestoreState(object obj)
  {
    this.tileStore.RestoreSnapshot(obj);
  }
}
