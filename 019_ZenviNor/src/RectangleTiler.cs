/*
 * Passes a rectangle to an IRectangleHandler in pieces small enough to process. Fill builds a
 * queue holding either the rectangle itself or, in interlaced mode, full-width one-pixel rows, and
 * hands pieces to the handler from the front. For handlers that also implement IRegionMeasure,
 * each piece is checked with ArrayAllocator.CanAllocate first. An OutOfMemoryException puts the
 * failed piece back and re-splits the whole queue, first into single rows and then into narrower
 * columns, until a piece one pixel wide still fails.
 */
#nullable disable
#pragma warning disable
using ZenviNor;
using System;
using System.Collections.Generic;

#nullable disable
internal sealed class RectangleTiler
{
  /// <summary>
  /// The rectangle must lie inside a width-by-height area, which sets the length of each generated
  /// row and how far the lower row groups extend.
  /// </summary>
  public static void TileWithinBounds(
    Rectangle value,
    int width,
    int height,
    IRectangleHandler graphics)
  {
    if (value.Bottom > height)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923417489), ResourceStrings2.GetString(-923417484));
    if (value.Right > width)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923417553), ResourceStrings2.GetString(-923417548));
    RectangleTiler.Fill(value, graphics, RectangleTiler.TilingMode.Interlaced, width, height);
  }

  public static void Fill(Rectangle value, IRectangleHandler graphics)
  {
    RectangleTiler.Fill(value, graphics, RectangleTiler.TilingMode.Whole, 0, 0);
  }

  private static void Fill(
    Rectangle value,
    IRectangleHandler graphics,
    RectangleTiler.TilingMode mode,
    int screenWidth,
    int screenHeight)
  {
    if (graphics == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923417119));
    if (value.Width <= 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923417098), ResourceStrings2.GetString(-923417093));
    if (value.Height <= 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923417159), ResourceStrings2.GetString(-923417202));
    if (value.Left < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923417269), ResourceStrings2.GetString(-923417264));
    if (value.Top < 0)
      throw new ArgumentOutOfRangeException(ResourceStrings2.GetString(-923417329), ResourceStrings2.GetString(-923417324));
    List<Rectangle> rectangles = new List<Rectangle>();
    if (mode == RectangleTiler.TilingMode.Interlaced)
    {
      // num1 is a level from 0 to 4 that picks the row groups: 1 is rows with index%8==0, 2 adds
      // index%8==4, 3 adds index%4==2 and 4 adds odd rows.
      int num1 = 0;
      int num2 = value.Bottom;
      if (value.Height >= 8)
      {
        num1 = 4;
      }
      else
      {
        // The scan keeps the highest group that any covered row belongs to, and an odd row settles
        // level 4 at once. Top 4 with Height 1 gives level 2.
        for (int index = value.Top; index < num2; ++index)
        {
          if (index % 2 == 1)
          {
            num1 = 4;
            break;
          }
          if (index % 4 == 2)
            num1 = 3;
          else if (index % 8 == 4)
            num1 = Math.Max(num1, 2);
          else if (index % 8 == 0)
            num1 = Math.Max(num1, 1);
        }
      }
      // Rows of the highest level stop at Bottom, while each lower group runs to screenHeight.
      // Inserting each lower group at the front gives the order 0 mod 8, 4 mod 8, 2 mod 4, odd. At
      // level 2 with Bottom 5 and screenHeight 16, the rows are 0, 8, 4.
      if (num1 == 4)
      {
        for (int index = 1; index < num2; index += 2)
          rectangles.Add(new Rectangle(0, index, screenWidth, 1));
        num2 = screenHeight;
      }
      if (num1 >= 3)
      {
        int num3 = 0;
        for (int index = 2; index < num2; index += 4)
          rectangles.Insert(num3++, new Rectangle(0, index, screenWidth, 1));
        num2 = screenHeight;
      }
      if (num1 >= 2)
      {
        int num4 = 0;
        for (int index = 4; index < num2; index += 8)
          rectangles.Insert(num4++, new Rectangle(0, index, screenWidth, 1));
        num2 = screenHeight;
      }
      if (num1 >= 1)
      {
        int num5 = 0;
        for (int index = 0; index < num2; index += 8)
          rectangles.Insert(num5++, new Rectangle(0, index, screenWidth, 1));
      }
    }
    else
      rectangles.Add(value);
    // Handlers that can report sizes get a check before allocation; others are split only after
    // they fail.
    if (graphics is IRegionMeasure measure)
      RectangleTiler.TileMeasured(measure, (IList<Rectangle>) rectangles);
    else
      RectangleTiler.TileUnmeasured(graphics, (IList<Rectangle>) rectangles);
  }

  /// <summary>
  /// The flags last for the whole queue, so once one piece has forced row or column splitting,
  /// later failures go on from that stage.
  /// </summary>
  private static void TileMeasured(IRegionMeasure graphics, IList<Rectangle> tileStack)
  {
    bool oneWidthRendered = false;
    bool fullSizeAdded = false;
    bool oneHeightRendered = false;
    while (tileStack.Count > 0)
    {
      Rectangle rect = tileStack[0];
      tileStack.RemoveAt(0);
      try
      {
        if (ArrayAllocator.CanAllocate(graphics.GetAreaCount(rect)))
          graphics.HandleRectangle(rect);
        else
          RectangleTiler.SplitForAllocation(graphics, rect, ref tileStack, ref fullSizeAdded, ref oneWidthRendered, ref oneHeightRendered);
      }
      catch (OutOfMemoryException)
      {
        // An OutOfMemoryException thrown by SplitAfterFailure here is outside the try, so it
        // leaves the method.
        RectangleTiler.SplitAfterFailure(rect, ref tileStack, ref oneWidthRendered, ref oneHeightRendered);
      }
    }
  }

  /// <summary>
  /// The size search runs only for the first piece that is too large; after that, fullSizeAdded
  /// sends such pieces to SplitAfterFailure. The piece goes back to the front, and the split
  /// applies to every queued rectangle.
  /// </summary>
  private static void SplitForAllocation(
    IRegionMeasure graphics,
    Rectangle rect,
    ref IList<Rectangle> tileStack,
    ref bool fullSizeAdded,
    ref bool oneWidthAdded,
    ref bool oneHeightAdded)
  {
    if (!fullSizeAdded)
    {
      ulong num1 = graphics.GetPixelCount(rect);
      ulong pixelFormatSize = (ulong) graphics.GetMaxLength();
      int num2 = rect.Height;
      int num3 = rect.Width;
      tileStack.Insert(0, rect);
      do
      {
        // Halves the band height until the pixel count times the band height passes CanAllocate.
        // If 100 rows fail at 50 but pass at 25, the bands are 25 rows high.
        if (num2 > 1)
        {
          num2 /= 2;
          if (!ArrayAllocator.CanAllocate(num1 * (ulong) num2))
            continue;
          tileStack = RectangleTiler.SplitRows(tileStack, num2);
          break;
        }
        // Once the bands are one row high, the queue is split into rows. Widths are then halved,
        // checked against GetMaxLength times the column width.
        if (!oneHeightAdded)
        {
          tileStack = RectangleTiler.SplitRows(tileStack, 1);
          oneHeightAdded = true;
        }
        if (num3 > 1)
        {
          num3 /= 2;
          if (num3 < 1)
          {
            oneWidthAdded = true;
            break;
          }
          if (!ArrayAllocator.CanAllocate(pixelFormatSize * (ulong) num3))
            continue;
          tileStack = RectangleTiler.SplitColumns(tileStack, num3);
          break;
        }
        oneWidthAdded = true;
        break;
      }
      while (num2 > 1 || num3 > 1);
      // This flag is set even when no split was found; the piece put back then reaches
      // SplitAfterFailure on its next check.
      fullSizeAdded = true;
    }
    else
      RectangleTiler.SplitAfterFailure(rect, ref tileStack, ref oneWidthAdded, ref oneHeightAdded);
  }

  /// <summary>
  /// Each failure moves one stage further: split the queue into single rows, then into columns half
  /// the failing piece's width. It throws at width 1 or on any later failure. A 10-wide row that
  /// fails leaves columns of 5.
  /// </summary>
  private static void SplitAfterFailure(
    Rectangle rect,
    ref IList<Rectangle> tileStack,
    ref bool oneWidthRendered,
    ref bool oneHeightRendered)
  {
    if (oneWidthRendered)
      throw new OutOfMemoryException();
    if (!oneHeightRendered)
    {
      oneHeightRendered = true;
      tileStack.Insert(0, rect);
      tileStack = RectangleTiler.SplitRows(tileStack, 1);
    }
    else
    {
      tileStack.Insert(0, rect);
      if (rect.Width > 1)
      {
        tileStack = RectangleTiler.SplitColumns(tileStack, rect.Width / 2);
      }
      else
      {
        oneWidthRendered = true;
        throw new OutOfMemoryException();
      }
    }
  }

  /// <summary>
  /// The same queue loop with no checks beforehand; pieces are split only after the handler throws.
  /// </summary>
  private static void TileUnmeasured(IRectangleHandler graphics, IList<Rectangle> tileStack)
  {
    bool oneWidthRendered = false;
    bool oneHeightRendered = false;
    while (tileStack.Count > 0)
    {
      Rectangle rect = tileStack[0];
      tileStack.RemoveAt(0);
      try
      {
        graphics.HandleRectangle(rect);
      }
      catch (OutOfMemoryException)
      {
        RectangleTiler.SplitAfterFailure(rect, ref tileStack, ref oneWidthRendered, ref oneHeightRendered);
      }
    }
  }

  /// <summary>
  /// Rectangles one column wide pass through unchanged; others are cut into columns of the given
  /// width, and empty pieces are dropped.
  /// </summary>
  private static IList<Rectangle> SplitColumns(IList<Rectangle> tileStack, int size)
  {
    List<Rectangle> rectangleList = new List<Rectangle>(tileStack.Count * 2);
    foreach (Rectangle rectangle in (IEnumerable<Rectangle>) tileStack)
    {
      if (rectangle.Width > 1)
      {
        foreach (Rectangle rect in RectangleTiler.SplitIntoColumns(rectangle, size))
        {
          if (rect.Width > 0 && rect.Height > 0)
            rectangleList.Add(rect);
        }
      }
      else
        rectangleList.Add(rectangle);
    }
    return (IList<Rectangle>) rectangleList;
  }

  private static IList<Rectangle> SplitIntoColumns(Rectangle rect, int size)
  {
    List<Rectangle> rectangleList = new List<Rectangle>(rect.Width / size);
    int left = rect.Left;
    while (left < rect.Right)
    {
      // The last column takes the remainder: width 10 with size 4 gives 4, 4, 2.
      int width = left + size < rect.Right ? size : rect.Right - left;
      Rectangle rectangle = new Rectangle(left, rect.Top, width, rect.Height);
      rectangleList.Add(rectangle);
      left += size;
    }
    return (IList<Rectangle>) rectangleList;
  }

  /// <summary>
  /// The same as SplitColumns for height: one-row rectangles pass through, taller ones become bands
  /// of the given height.
  /// </summary>
  private static IList<Rectangle> SplitRows(IList<Rectangle> tileStack, int size)
  {
    List<Rectangle> rectangleList = new List<Rectangle>();
    foreach (Rectangle rectangle in (IEnumerable<Rectangle>) tileStack)
    {
      if (rectangle.Height > 1)
      {
        foreach (Rectangle rect in RectangleTiler.SplitIntoRows(rectangle, size))
        {
          if (rect.Width > 0 && rect.Height > 0)
            rectangleList.Add(rect);
        }
      }
      else
        rectangleList.Add(rectangle);
    }
    return (IList<Rectangle>) rectangleList;
  }

  private static IList<Rectangle> SplitIntoRows(Rectangle rect, int size)
  {
    List<Rectangle> rectangleList = new List<Rectangle>(rect.Height / size);
    if (size >= rect.Height)
    {
      rectangleList.Add(rect);
    }
    else
    {
      // Full bands come first, then one remainder band: height 10 with size 4 gives height-4 bands
      // at Top and Top+4, then a height-2 band at Top+8.
      int num1 = rect.Height % size;
      int val1 = rect.Bottom;
      if (num1 > 0)
        val1 = rect.Top + rect.Height / size * size;
      int top;
      for (top = rect.Top; top < Math.Min(val1, rect.Bottom); top += size)
      {
        Rectangle rectangle = new Rectangle(rect.Left, top, rect.Width, size);
        rectangleList.Add(rectangle);
      }
      if (num1 > 0)
      {
        Rectangle rectangle = new Rectangle(rect.Left, top, rect.Width, num1);
        rectangleList.Add(rectangle);
      }
    }
    return (IList<Rectangle>) rectangleList;
  }

  /// <summary>
  /// Whole tiles the given rectangle itself; Interlaced replaces it with sets of full-width rows.
  /// </summary>
  private enum TilingMode
  {
    Whole,
    Interlaced,
  }
}
