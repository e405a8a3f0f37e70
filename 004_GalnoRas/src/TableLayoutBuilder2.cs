/*
 * Finds the first table in a page's text areas and returns its column x-positions and row
 * boundaries, or null. CreateLayout puts every area into a TextAreaGrouper, and ComputeLayout
 * walks the groups in order. The first group with text rectangles starts the table. The table ends
 * at the row above a group with no rectangles, a gap larger than the average height times the top
 * tolerance, or a failed IsRowContinuation. BuildLayout turns that range into boundaries, and
 * GetColumnBounds adds the columns. Tolerances come from RectangleTolerance.Instance.
 */
using GalnoRas.Parser.Data;
using GalnoRas.Parser.Templates;
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class TableLayoutBuilder2
{
  private readonly TextAreaGrouper _grouper;
  private readonly TemplateTableParameters _parameters;
  private IList<Rectangle> _textRectangles;

  private TableLayoutBuilder2(IEnumerable<PageTextArea> textAreas, double width, double height, TemplateTableParameters parameters)
  {
    // MinVerticalSpace, when given, configures RectangleTolerance.Instance, whose tolerances the
    // layout methods read, before any area is grouped. Null parameters leave it as it is.
    if (parameters != null)
    {
      int? minVerticalSpace = parameters.MinVerticalSpace;
      if (minVerticalSpace.HasValue)
      {
        int? nullable = parameters.MinVerticalSpace;
        RectangleTolerance.Instance.SetLevelCount(nullable.Value);
      }
    }
    _parameters = parameters;
    _grouper = new TextAreaGrouper(width, height);
    foreach (PageTextArea pageTextArea in textAreas)
      _grouper.Add(pageTextArea);
  }

  public static TemplateTableLayout CreateLayout(
    IEnumerable<PageTextArea> textAreas,
    Size pageSize,
    TemplateTableParameters parameters)
  {
    IEnumerable<PageTextArea> areas = textAreas;
    double width = pageSize.Width;
    double height = pageSize.Height;
    TableLayoutBuilder2 builder = new TableLayoutBuilder2(areas, width, height, parameters);
    TemplateTableLayout tableLayout = builder.ComputeLayout();
    return tableLayout;
  }

  public TemplateTableLayout ComputeLayout()
  {
    double? gap = new double?();
    double totalHeight = 0.0;
    // Every group must report a height, since a null height throws at Value. With no groups the
    // average is 0/0 = NaN, but the scan then never runs and the result is null.
    for (int index = 0; index < _grouper.GroupCount(); ++index)
    {
      double? rowHeight = _grouper[index].GetHeight();
      totalHeight += rowHeight.Value;
    }
    double avgHeigth = totalHeight / _grouper.GroupCount();
    int startIndex = 0;
    List<Rectangle> tableRectangles = new List<Rectangle>();
    for (int rowIndex = 0; rowIndex < _grouper.GroupCount(); ++rowIndex)
    {
      List<Rectangle> rowRectangles = this.GetRowRectangles(_grouper[rowIndex]);
      // Empty groups before the table starts are skipped. After it starts, one ends the table at
      // the row above.
      if (rowRectangles.Count == 0 && tableRectangles.Count > 0)
        return this.BuildLayout(startIndex, rowIndex - 1, avgHeigth);
      if (rowRectangles.Count != 0)
      {
        // Only the starting row's rectangles are stored, so every later row is checked against
        // that first row.
        if (tableRectangles.Count == 0)
        {
          startIndex = rowIndex;
          tableRectangles.AddRange((IEnumerable<Rectangle>) rowRectangles);
        }
        else
        {
          if (rowIndex > 0)
          {
            double? top = _grouper[rowIndex].GetTop();
            double? previousBottom = _grouper[rowIndex - 1].GetBottom();
            gap = top - previousBottom;
            // Example: average height 12 and top tolerance 1.5 allow a gap up to 18, so a gap of
            // 20 ends the table. A null top or bottom makes the comparison false and does not
            // break.
            double maxGap = avgHeigth * RectangleTolerance.Instance.GetTopTolerance();
            if (gap > maxGap)
              return this.BuildLayout(startIndex, rowIndex - 1, avgHeigth);
          }
          if (!this.IsRowContinuation(rowIndex, (IList<Rectangle>) tableRectangles, (IList<Rectangle>) rowRectangles))
            return this.BuildLayout(startIndex, rowIndex - 1, avgHeigth);
        }
      }
    }
    return this.BuildLayoutToEnd(tableRectangles, startIndex, avgHeigth);
  }

  private TemplateTableLayout BuildLayoutToEnd(List<Rectangle> rectangles, int startIndex, double avgHeight)
  {
    if (rectangles.Count > 0)
    {
      int lastIndex = _grouper.GroupCount() - 1;
      return this.BuildLayout(startIndex, lastIndex, avgHeight);
    }
    return (TemplateTableLayout) null;
  }

  /// <summary>
  /// With no merged rectangles, a row continues the table if its first rectangle is the same
  /// instance as the table's first rectangle. Otherwise it continues only if its leftmost
  /// overlapping rectangle lies left of the group's own first rectangle. With merged rectangles,
  /// the overlap ratio must reach the bottom tolerance.
  /// </summary>
  private bool IsRowContinuation(int rowIndex, IList<Rectangle> tableRectangles, IList<Rectangle> rowRectangles)
  {
    if (_grouper[rowIndex].GetMergedRectangles().Count == 0)
    {
      if (tableRectangles.Count <= 0 || !ReferenceEquals(tableRectangles[0], rowRectangles[0]))
        return rowRectangles[0].Left < _grouper[rowIndex].GetRectangles()[0].Left;
      return true;
    }
    return this.GetOverlapRatio(tableRectangles, rowRectangles) >= RectangleTolerance.Instance.GetBottomTolerance();
  }

  /// <summary>
  /// Ratio of table rectangles also found in the row to the row's rectangle count. For example, 3
  /// of 4 gives 0.75. The row is never empty here, because only rows with rectangles reach this
  /// point.
  /// </summary>
  private double GetOverlapRatio(IList<Rectangle> tableRectangles, IList<Rectangle> rowRectangles)
  {
    List<Rectangle> source = new List<Rectangle>();
    foreach (Rectangle rectangle in (IEnumerable<Rectangle>) tableRectangles)
    {
      if (!rowRectangles.Contains(rectangle))
        continue;
      source.Add(rectangle);
    }
    return (double) source.Count / (double) rowRectangles.Count;
  }

  /// <summary>
  /// Widens left and right to the extremes of every group in the range. Each row that is separated,
  /// or whose gap exceeds the right tolerance, adds one boundary, and the last group's bottom
  /// closes the list.
  /// </summary>
  private TemplateTableLayout BuildLayout(int startIndex, int endIndex, double avgHeight)
  {
    double? nullable = _grouper[startIndex].GetLeft();
    double left = nullable.Value;
    nullable = _grouper[endIndex].GetRight();
    double right = nullable.Value;
    List<double> columnBounds = new List<double>();
    for (int index = startIndex; index <= endIndex; ++index)
    {
      if (left > _grouper[index].GetLeft().Value)
      {
        nullable = _grouper[index].GetLeft();
        left = nullable.Value;
      }
      if (right < _grouper[index].GetRight().Value)
      {
        nullable = _grouper[index].GetRight();
        right = nullable.Value;
      }
      bool isSeparated;
      // Only the first table row is separated without a check. Every later row is measured
      // against the group above it.
      if (index != startIndex)
      {
        nullable = _grouper[index].GetTop();
        double top = nullable.Value;
        nullable = _grouper[index - 1].GetBottom();
        double previousBottom = nullable.Value;
        isSeparated = top - previousBottom > avgHeight * RectangleTolerance.Instance.GetTopTolerance();
      }
      else
        isSeparated = true;
      if (!isSeparated)
      {
        nullable = _grouper[index].GetTop();
        double top = nullable.Value;
        nullable = _grouper[index - 1].GetBottom();
        double previousBottom = nullable.Value;
        // A close row within the right tolerance adds no boundary and merges into the row above.
        if (!(top - previousBottom > RectangleTolerance.Instance.GetRightTolerance()))
          continue;
      }
      double bound;
      if (!isSeparated)
      {
        nullable = _grouper[index].GetTop();
        double top = nullable.Value;
        nullable = _grouper[index].GetTop();
        double currentTop = nullable.Value;
        nullable = _grouper[index - 1].GetBottom();
        double previousBottom = nullable.Value;
        // This is the midpoint of the gap: a previous bottom of 100 and a top of 110 give 105.
        bound = top - (currentTop - previousBottom) / 2.0;
      }
      else
      {
        nullable = _grouper[index].GetTop();
        bound = nullable.Value;
      }
      columnBounds.Add(bound);
    }
    nullable = _grouper[endIndex].GetBottom();
    double lastBottom = nullable.Value;
    columnBounds.Add(lastBottom);
    return new TemplateTableLayout(this.GetColumnBounds(startIndex, endIndex, left, right), (IList<double>) columnBounds);
  }

  /// <summary>
  /// Returns left, then the horizontal centre of each rectangle reaching every row, then right.
  /// Null parameters or HasMergedCells true leave just the two outer edges.
  /// </summary>
  private IList<double> GetColumnBounds(int startIndex, int endIndex, double left, double right)
  {
    bool mergedCells = true;
    double? nullable = _grouper[startIndex].GetBottom();
    double top = nullable.Value;
    nullable = _grouper[endIndex].GetTop();
    double bottom = nullable.Value;
    List<double> doubleList = new List<double>();
    doubleList.Add(left);
    foreach (Rectangle rectangle in this.GetSpanRectangles(_grouper[startIndex], _grouper[endIndex]))
    {
      if (_parameters != null)
      {
        bool? hasMergedCells = _parameters.HasMergedCells;
        if (hasMergedCells.HasValue)
        {
          hasMergedCells = _parameters.HasMergedCells;
          if (hasMergedCells.GetValueOrDefault() == mergedCells)
            continue;
        }
        // The rectangle must start no lower than the first row's bottom and end no higher than the
        // last row's top. For example, a span from Left 40 to Right 60 adds 50.
        if (!(rectangle.Top > top) && !(rectangle.Bottom < bottom))
          doubleList.Add(rectangle.Left + (rectangle.Right - rectangle.Left) / 2.0);
      }
    }
    doubleList.Add(right);
    return (IList<double>) doubleList;
  }

  /// <summary>
  /// Text rectangles are fetched once and cached for both selectors. A rectangle is kept when its
  /// vertical extent overlaps the row's band, and a row lacking a top or bottom selects none. The
  /// result is sorted by Left, so index 0 is leftmost.
  /// </summary>
  private List<Rectangle> GetRowRectangles(TextRegionCollector row)
  {
    if (_textRectangles == null)
      _textRectangles = _grouper.GetTextRectangles();
    List<Rectangle> list = new List<Rectangle>();
    foreach (Rectangle rectangle in (IEnumerable<Rectangle>) _textRectangles)
    {
      double top1 = rectangle.Top;
      double? top2 = row.GetBottom();
      if (top1 <= top2.GetValueOrDefault() & top2.HasValue)
      {
        double? bottom1 = row.GetTop();
        double bottom2 = rectangle.Bottom;
        if (bottom1.GetValueOrDefault() <= bottom2 & bottom1.HasValue)
          list.Add(rectangle);
      }
    }
    list.Sort(new Comparison<Rectangle>(TableLayoutBuilder2.CompareByLeft));
    return list;
  }

  /// <summary>
  /// Uses the same overlap test as GetRowRectangles, but against the band from the first row's top
  /// to the last row's bottom.
  /// </summary>
  private List<Rectangle> GetSpanRectangles(TextRegionCollector firstRow, TextRegionCollector lastRow)
  {
    if (_textRectangles == null)
      _textRectangles = _grouper.GetTextRectangles();
    List<Rectangle> list = new List<Rectangle>();
    foreach (Rectangle rectangle in (IEnumerable<Rectangle>) _textRectangles)
    {
      double top1 = rectangle.Top;
      double? top2 = lastRow.GetBottom();
      if (top1 <= top2.GetValueOrDefault() & top2.HasValue)
      {
        double? bottom1 = firstRow.GetTop();
        double bottom2 = rectangle.Bottom;
        if (bottom1.GetValueOrDefault() <= bottom2 & bottom1.HasValue)
          list.Add(rectangle);
      }
    }
    list.Sort(new Comparison<Rectangle>(TableLayoutBuilder2.CompareByLeft));
    return list;
  }

  private static int CompareByLeft(Rectangle first, Rectangle second)
  {
    return first.Left.CompareTo(second.Left);
  }
}
