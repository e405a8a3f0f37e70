/*
 * Rebuilds a ShapeBorderLayout from an existing one plus page text. Initialize keeps only the text
 * runs that pass a predicate bound to the border layout. Build then combines the verticalEdges and
 * horizontalEdges arrays with the original layout's edges, bounds, fill items and tolerance, so
 * both arrays must be assigned before Build runs. The private helpers create full-height segments
 * from the first fill item, test for borders or a one-fill split, and derive rounded centre
 * positions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

#nullable disable
internal sealed partial class PlotLayoutBuilder
{
  private ShapeBorderLayout layout;
  private Item2[] items;
  private Segment3[] verticalEdges;
  private Segment3[] horizontalEdges;

  public void Initialize(ShapeBorderLayout borderLayout, PageLayout2 pageLayout)
  {
    FilterContext context = new FilterContext();
    context.Layout = borderLayout;
    // FilterContext carries the layout into the amtc predicate. The layout field is read back from
    // the context afterwards, so it holds whatever Layout the context ends with.
    items = pageLayout.GetTextRuns().Where<Item2>(new Func<Item2, bool>(context.amtc)).ToArray<Item2>();
    layout = context.Layout;
  }

  public ShapeBorderLayout Build()
  {
    // First and Last throw on an empty array. With 5 edges, edge 0 becomes the left side, edge 4
    // the right side, and edges 1–3 the inner cell borders; with a single edge, Take gets -1 and
    // yields nothing.
    Segment3 first = System.Linq.Enumerable.First(this.verticalEdges);
    Segment3 last = System.Linq.Enumerable.Last(this.verticalEdges);
    EdgeItemList tableCellVerticalBorders = new EdgeItemList(System.Linq.Enumerable.Take(System.Linq.Enumerable.Skip(this.verticalEdges, 1), this.verticalEdges.Length - 2));
    // Horizontal borders start with the layout's own edge items, followed by horizontalEdges, in
    // that order.
    EdgeItemList horizontalCellBorders = new EdgeItemList(this.layout.GetEdgeItems());
    horizontalCellBorders.AddRange(this.horizontalEdges);
    return new ShapeBorderLayout(first, this.layout.GetTopEdge(), last, this.layout.GetBottomEdge(), this.layout.GetBounds(), this.layout.GetFillItems(), tableCellVerticalBorders, horizontalCellBorders, this.layout.GetTolerance());
  }

  /// <summary>
  /// A null color falls back to the first fill item's cskr() color. The segment is built at
  /// position across the bounds' Top and Bottom, taking cskn() from the first fill item; First
  /// throws when there are no fill items.
  /// </summary>
  private Segment3 CreateSegment(int position, Color? color)
  {
    Segment3 first = System.Linq.Enumerable.First(this.layout.GetFillItems());
    Color valueOrDefault = color.GetValueOrDefault();
    if (!color.HasValue)
    {
      valueOrDefault = first.cskr();
      color = new Color?(valueOrDefault);
    }
    return Segment3.cskk((float)position, this.layout.GetBounds().Top, this.layout.GetBounds().Bottom, first.cskn(), color.Value);
  }

  private bool HasBorders()
  {
    // True when any outline item exists or any edge item passes DelegateCache.amta. That delegate
    // is created on first use and cached in IsExcluded.
    if (this.layout.GetOutlineItems().Count > 0)
      return true;
    return System.Linq.Enumerable.Any(this.layout.GetEdgeItems(), DelegateCache.IsExcluded ?? (DelegateCache.IsExcluded = new Func<Segment3, bool>(DelegateCache.Instance.amta)));
  }

  private bool IsSplitByFill()
  {
    SplitRects split = new SplitRects();
    // Only exactly one fill item qualifies. Its cskk() value cuts the bounds, so a top of 0, a
    // bottom of 100 and a cut at 40 give 0–40 and 40–100. The result is true when at least one
    // side has no item matching its predicate.
    if (this.layout.GetFillItems().Count != 1)
      return false;
    RectangleF rectangleF = this.layout.GetBounds();
    float splitPosition = System.Linq.Enumerable.Single(this.layout.GetFillItems()).cskk();
    split.UpperBounds = RectangleF.FromLTRB(rectangleF.Left, rectangleF.Top, rectangleF.Right, splitPosition);
    split.LowerBounds = RectangleF.FromLTRB(rectangleF.Left, splitPosition, rectangleF.Right, rectangleF.Bottom);
    bool flag1 = System.Linq.Enumerable.Any(this.items, new Func<Item2, bool>(split.amtf));
    bool flag2 = System.Linq.Enumerable.Any(this.items, new Func<Item2, bool>(split.amtg));
    return !flag1 || !flag2;
  }

  private IReadOnlyCollection<int> GetCenterPositions(IReadOnlyCollection<IGenericRecord<TextLineAccumulator>> records)
  {
    // Zero or several records give an empty result. Each rectangle of the single record adds its
    // rounded horizontal midpoint: Left 10 and Right 15 give 12.5, which Math.Round's default
    // to-even rounding turns into 12.
    if (records.Count != 1)
      return Array.Empty<int>();
    List<RectangleF> rectangles = System.Linq.Enumerable.First(records).bbgi();
    List<int> intList = new List<int>();
    foreach (RectangleF rectangleF in rectangles)
    {
      int num = (int)Math.Round((double)((rectangleF.Left + rectangleF.Right) / 2f));
      intList.Add(num);
    }
    return intList;
  }

  private Segment3 CreateSegment(int position)
  {
    return this.CreateSegment(position, new Color?());
  }

  /// <summary>
  /// Same as the default-color overload, but the color is forced to Color.Transparent instead of
  /// the fill item's color.
  /// </summary>
  private Segment3 CreateTransparentSegment(int position)
  {
    return this.CreateSegment(position, new Color?(Color.Transparent));
  }

  public PlotLayoutBuilder()
  {
  }

  [Serializable]
  private sealed partial class DelegateCache
  {
    public static Func<Item2, RectangleF> ToRectangle;
    public static Func<RectangleF, RectangleF> TransformRectangle;
    public static Func<Segment3, bool> IsExcluded;
    public static readonly DelegateCache Instance = new DelegateCache();

    public DelegateCache()
    {
    }
  }

  private sealed partial class FilterContext
  {
    public ShapeBorderLayout Layout;

    public FilterContext()
    {
    }
  }

  private sealed partial class SplitRects
  {
    public RectangleF UpperBounds;
    public RectangleF LowerBounds;

    public SplitRects()
    {
    }
  }
}
